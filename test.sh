#!/usr/bin/env bash
# Builds the whole solution, then runs the xunit tests under Mono (inside Xvfb, for WinForms).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ZenviNia.sln -c Debug -v q -nologo
runner="$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472" -name xunit.console.exe | head -n 1)"
export MONO_IOMAP=all
timeout 900 xvfb-run -a mono "$runner" tests/ZenviNia.Tests/bin/Debug/ZenviNia.Tests.dll -noshadow -parallel none
