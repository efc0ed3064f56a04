#!/usr/bin/env bash
# Starts IxmeLix under Mono: builds it when needed, prepares Mono's registry and the environment.
set -e
cd "$(dirname "$0")"

exe=003_IxmeLix/bin/Debug/net48/IxmeLix.exe
if [ ! -f "$exe" ] || [ -n "$(find 001_PriroRia 002_BrateVia 003_IxmeLix/src stubs -newer "$exe" -type f -print -quit 2>/dev/null)" ]; then
    dotnet build IxmeLix.sln
fi

# The program needs .NET Framework 4.6 or later; Mono's registry lacks the value a Windows host
# with .NET 4.8 has, so it is written there.
csharp -e 'using (var k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full")) k.SetValue("Release", 528040);' >/dev/null

export MONO_IOMAP=all
cd "$(dirname "$exe")"
if [ -z "$DISPLAY" ]; then
    exec xvfb-run -a mono IxmeLix.exe "$@"
fi
exec mono IxmeLix.exe "$@"
