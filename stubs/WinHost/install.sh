#!/usr/bin/env bash
# Lets Mono start the WinHost stand-in the way VarEmu starts it. VarEmu starts "WinHost.exe" with
# the emulated-variables folder as working directory and shell execute, and Mono looks such a name
# up on PATH, not in that folder: this puts a launcher of that name on PATH, which runs the
# WinHost.exe of the folder it is started in.
set -e
dir="${1:-/usr/local/bin}"
printf '#!/bin/sh\nexec mono "$PWD/WinHost.exe" "$@"\n' > "$dir/WinHost.exe"
chmod +x "$dir/WinHost.exe"
