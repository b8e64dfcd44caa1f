#!/bin/sh
# Builds the Windows API stand-in (win32.c) into out/stubs/libwin32.so and writes
# out/stubs/mono-config: /etc/mono/config with its kernel32 block replaced by dllmap lines that
# route kernel32, kernel32.dll and user32.dll to that library. Use: MONO_CONFIG=out/stubs/mono-config
set -e
here=$(cd "$(dirname "$0")" && pwd)
out=$(cd "$here/../.." && pwd)/out/stubs
mkdir -p "$out"
if [ ! -f "$out/libwin32.so" ] || [ "$here/win32.c" -nt "$out/libwin32.so" ]; then
  gcc -shared -fPIC -O2 -o "$out/libwin32.so" "$here/win32.c"
fi
lib="$out/libwin32.so"
awk -v lib="$lib" '
  /<dllmap dll="i:kernel32.dll">/ { skip = 1; split("kernel32 kernel32.dll user32.dll", n, " ")
    for (i = 1; i <= 3; i++) printf "\t<dllmap dll=\"%s\" target=\"%s\" os=\"!windows\"/>\n", n[i], lib
    next }
  skip && /<\/dllmap>/ { skip = 0; next }
  !skip { print }' /etc/mono/config > "$out/mono-config"
