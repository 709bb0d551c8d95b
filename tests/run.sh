#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests under Mono: on a display of their own
# when none is set, with a fresh HOME (so a registry of their own) and the stand-ins.
set -e
cd "$(dirname "$0")/.."
packages=${NUGET_PACKAGES:-$HOME/.nuget/packages}
dotnet build tests/Tests.csproj -c Release -v q -nologo
if [ -z "${DISPLAY:-}" ]; then
	Xvfb :97 -noreset -screen 0 800x600x24 >/dev/null 2>&1 &
	# The next run's display must not meet this one still shutting down.
	trap "kill $! 2>/dev/null; wait $! 2>/dev/null || true" EXIT
	export DISPLAY=:97
	sleep 2
fi
export HOME=$(mktemp -d) MONO_IOMAP=all ALSA_CONFIG_PATH=$PWD/stubs/asound.conf
mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
	tests/bin/Release/net48/Tests.dll -parallel none -noshadow "$@"
