#!/usr/bin/env bash
# Starts NorriLix against the stand-ins: builds the program and the server stand-in, sets up the
# printer stand-in, starts the stand-in with INPUT (stubs/sample.txt unless given) and PORT
# (10001 unless given, as Settings.Port), then the program; the stand-in stops with it.
# Usage: bash stubs/run.sh [INPUT [PORT]]
set -e
cd "$(dirname "$0")/.."
dotnet build src -v q -nologo
dotnet build stubs -v q -nologo
bash stubs/printer.sh
mono stubs/bin/Debug/net48/StandIn.exe "${1:-stubs/sample.txt}" ${2:-} &
trap 'kill $!' EXIT
sleep 1
if [ -n "${DISPLAY:-}" ]; then
    mono src/bin/Debug/net48/NorriLix.exe
else
    xvfb-run -a mono src/bin/Debug/net48/NorriLix.exe
fi
