#!/bin/bash
# Starts the program (bin/Release/DamUI.exe) with Mono under Xvfb (set DISPLAY to use a real
# display instead). It builds the program first when it is not built yet, and writes the two
# registry values that the program's installation check reads, as the installer would: Mono keeps
# its own registry (HKEY_LOCAL_MACHINE under /etc/mono/registry/LocalMachine), so they are written
# through Mono's Microsoft.Win32.Registry.
set -e
cd "$(dirname "$0")"
if [ ! -f bin/Release/DamUI.exe ]; then
    dotnet build 035_QuarovanDamApplication/Quarovan.Dam.Application.csproj -c Release -nologo -v q -clp:ErrorsOnly
fi
csharp -e 'var k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\WOW6432Node\Quarovan"); k.SetValue("Common Version", "26.1"); k.Close();
k = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\WOW6432Node\WL | Delft Hydraulics\DS_Flex"); k.SetValue("InstallerVersion", "7.9"); k.Close();'
export MONO_IOMAP=all
# Mono's file dialogs open in the Desktop folder and fail when it is missing.
mkdir -p "$HOME/Desktop"
if [ -n "$DISPLAY" ]; then
    exec mono bin/Release/DamUI.exe "$@"
fi
exec xvfb-run -a -s "-screen 0 1600x1000x24" mono bin/Release/DamUI.exe "$@"
