#!/bin/bash
# Builds the progress-window stand-in into out/stubs/progress-window/ProgressWindow.exe
# (it references Launcher.csproj for the ICommonProgress type, so that builds too).
set -e
cd "$(dirname "$0")"
dotnet build ProgressWindow.csproj -nologo -v q -clp:NoSummary
