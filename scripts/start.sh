#!/usr/bin/env bash
# Builds if needed and starts the main program (README: "Start"). Needs an X display ($DISPLAY).
set -euo pipefail
cd "$(dirname "$0")/.."
[ -f build/bin/Prisavex.Ralnevio.exe ] || { bash scripts/install.sh; dotnet build Prisavex.Ralnevio.csproj -nologo -v q; }
cd build/bin
MONO_IOMAP=all exec mono Prisavex.Ralnevio.exe "$@"
