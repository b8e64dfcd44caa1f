#!/usr/bin/env bash
# Builds the stand-ins, the three programs and their tests, then runs every test assembly under
# mono (in a virtual X display, since the forms need one). Prints "N passed, N failed" last.
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
# Mono's X input method support crashes now and then in XCreateIC when a form gets focus; no test types text.
export MONO_WINFORMS_XIM_STYLE=disabled
# The player's port 45000 is in Linux's ephemeral range; reserved, a launch can't connect to itself.
r=$(cat /proc/sys/net/ipv4/ip_local_reserved_ports 2>/dev/null); case ",$r," in *,45000,*) ;; *) echo "${r:+$r,}45000" >/proc/sys/net/ipv4/ip_local_reserved_ports || echo "port 45000 not reserved" >&2;; esac
dotnet build Communicator.slnx -nologo -v q || exit 1
for b in stubs/*/build.sh; do bash "$b" || exit 1; done
for p in tests/*/*.csproj; do dotnet build "$p" -nologo -v q || exit 1; done
[ -f out/stubs/mono-config ] && export MONO_CONFIG="$PWD/out/stubs/mono-config"
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
passed=0; failed=0
for dll in out/*.Tests/*.Tests.dll; do
  # A fresh home a run: the programs keep state there (Mono's file dialog, desktop, app data).
  home=$(mktemp -d); rm -f "${dll%.dll}.xml"
  # -noreset: Xvfb otherwise resets when its last client leaves and refuses a program starting then.
  HOME=$home xvfb-run -a -s "-screen 0 1280x1024x24 -noreset" mono "$runner" "$dll" -noshadow -xml "${dll%.dll}.xml"
  rm -rf "$home"
  read -r t f s <<<"$(python3 -c 'import sys,xml.etree.ElementTree as E; a=E.parse(sys.argv[1]).find("assembly"); print(a.get("total"), int(a.get("failed"))+int(a.get("errors")), a.get("skipped"))' "${dll%.dll}.xml" 2>/dev/null || echo "0 1 0")"
  passed=$((passed + t - f - s)); failed=$((failed + f))
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
