#!/usr/bin/env bash
# Installs what is missing (Debian's Mono, Xvfb, a Chinese font, SQLite), builds everything and
# runs all tests under Mono on a virtual X display.
set -euo pipefail
cd "$(dirname "$0")"
need=""
command -v mono >/dev/null || need="$need mono-complete"
command -v xvfb-run >/dev/null || need="$need xvfb xauth"
command -v sqlite3 >/dev/null || need="$need sqlite3 libsqlite3-0"
[ -e /usr/share/fonts/truetype/wqy/wqy-zenhei.ttc ] || need="$need fonts-wqy-zenhei"
if [ -n "$need" ]; then
    sudo=""; [ "$(id -u)" = 0 ] || sudo=sudo
    $sudo apt-get update
    $sudo env DEBIAN_FRONTEND=noninteractive apt-get install -y $need
fi
dotnet build main.slnx
packages="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')"
export MONO_IOMAP=all MONO_REGISTRY_PATH="$(mktemp -d)"
rm -f tests/bin/results.xml
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/tests.dll -xml tests/bin/results.xml
# A job that ends the process (UploadFile exits when its login is cancelled) leaves no results.
[ -s tests/bin/results.xml ] || { echo "the test run ended before all tests ran"; exit 1; }
