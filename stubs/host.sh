#!/usr/bin/env bash
# Starts the stand-in host program with the data sources in stubs/: host.sh config|run <task.xml> (builds it first if needed).
set -e
stubs=$(cd "$(dirname "$0")" && pwd)
exe=$stubs/Host/bin/Debug/net48/DBSyncHost.exe
[ -f "$exe" ] || dotnet build -v q "$stubs/Host/DBSyncHost.csproj" >&2
export ODBCINI=$stubs/odbc.ini MONO_REGISTRY_PATH=$stubs/registry MONO_IOMAP=all
exec mono "$exe" "$@"
