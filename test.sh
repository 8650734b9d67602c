#!/usr/bin/env bash
# Installs what is missing (Mono, libgdiplus and Xvfb from Debian's packages), builds every
# project and runs the tests under mono inside xvfb-run; exits non-zero when a step fails.
set -euo pipefail
cd "$(dirname "$0")"

missing=""
for p in mono-devel libmono-system-windows-forms4.0-cil libmono-system-data4.0-cil libgdiplus xvfb xauth; do
    dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
    sudo=""; [ "$(id -u)" = 0 ] || sudo=sudo
    $sudo apt-get update
    $sudo env DEBIAN_FRONTEND=noninteractive apt-get install -y $missing
fi

dotnet build Zalbemex.SqlProfiler.sln
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/Zalbemex.SqlProfiler.Tests/bin/Debug/net48/Zalbemex.SqlProfiler.Tests.dll -parallel none
