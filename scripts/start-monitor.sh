#!/usr/bin/env bash
# Builds if needed and starts the proxy monitor server (README: "Start"), which uses the main program's
# settings and database (build/Config, build/Data). Needs an X display ($DISPLAY).
set -euo pipefail
cd "$(dirname "$0")/.."
[ -f build/bin/Prisavex.Ralnevio.ProxyMonitor.exe ] || { bash scripts/install.sh; dotnet build Prisavex.Ralnevio.sln -nologo -v q; }
cd build/bin
MONO_IOMAP=all exec mono Prisavex.Ralnevio.ProxyMonitor.exe "$@"
