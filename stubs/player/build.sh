#!/bin/bash
# Builds the player stand-in (mobiplayer.exe + mobiplayer.py) into out/stubs/player/ and lays out
# the installed player the launcher starts: out/Launcher/BelvoTo/player/mobiplayer.exe (its
# WorkingDirectory), plus out/Launcher/mobiplayer.exe -> BelvoTo/player/mobiplayer.exe, because
# Process.Start under Mono looks for the file in the current directory (the exe's folder) or PATH.
set -e
cd "$(dirname "$0")/../.."
mkdir -p out/stubs/player out/Launcher/BelvoTo/player
if [ ! out/stubs/player/mobiplayer.exe -nt stubs/player/mobiplayer.c ]; then
  gcc -O2 -Wall -o out/stubs/player/mobiplayer.exe stubs/player/mobiplayer.c
fi
cp stubs/player/mobiplayer.py out/stubs/player/
# copy then rename, so a player still running from an earlier launch does not block the update
cp -p out/stubs/player/mobiplayer.exe out/Launcher/BelvoTo/player/.mobiplayer.exe.new
mv -f out/Launcher/BelvoTo/player/.mobiplayer.exe.new out/Launcher/BelvoTo/player/mobiplayer.exe
cp stubs/player/mobiplayer.py out/Launcher/BelvoTo/player/
ln -sfn BelvoTo/player/mobiplayer.exe out/Launcher/mobiplayer.exe
