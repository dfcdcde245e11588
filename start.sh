#!/usr/bin/env bash
# Builds the program if needed and starts it under Mono (inside xvfb-run when there is no display).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
exe=bin/Release/net48/Tool.exe
if [ ! -f "$exe" ] || [ -n "$(find Common Models DalsaVel DataAccess Parse Service Handler MainForm stubs Tool.csproj App.config GlobalUsings.cs -newer "$exe" -print -quit)" ]; then
  dotnet build Tool.csproj -c Release -nologo -v q
fi
if [ -n "${DISPLAY:-}" ]; then
  exec mono "$exe" "$@"
else
  exec xvfb-run -a mono "$exe" "$@"
fi
