#!/usr/bin/env bash
# Installs what is needed, starts the databases, builds and runs the tests under Mono and Xvfb.
set -e
cd "$(dirname "$0")"
bash ../stubs/setup.sh
dotnet build -v q DBSyncPlugin.Tests.csproj
export ODBCINI=$PWD/../stubs/odbc.ini MONO_REGISTRY_PATH=$PWD/../stubs/registry MONO_IOMAP=all
xvfb-run -a mono "$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" bin/Debug/net48/DBSyncPlugin.Tests.dll -noappdomain
