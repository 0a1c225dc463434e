#!/usr/bin/env bash
# Installs what the build, the tests and the start need (Debian packages; NuGet packages come with the build).
# The printer is CUPS with cups-pdf (scripts/start.sh starts it; prints land as PDF files in ~/PDF).
# gcc builds the native stand-ins (stubs/SafeEngine, stubs/Scanner).
set -euo pipefail
PACKAGES="mono-devel libmono-system-windows-forms4.0-cil libmono-system-data4.0-cil libmono-sqlite4.0-cil
  libmono-i18n-cjk4.0-cil libsqlite3-0 sqlite3
  libgdiplus xvfb fonts-wqy-microhei
  cups cups-client printer-driver-cups-pdf
  gcc libc6-dev libssl-dev"
if ! dpkg -s $PACKAGES >/dev/null 2>&1; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update
  apt-get install -y --no-install-recommends $PACKAGES
fi
