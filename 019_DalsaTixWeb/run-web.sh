#!/usr/bin/env bash
# Starts the web application of 019 at http://localhost:8080/ (or the port given): the library and what it needs are
# built into the site's bin folder first, with the web host (stubs/WebHost, standing in for xsp4, whose Mono package
# fails on this machine).
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here/../Enterprise/Enterprise.csproj" -o "$here/web/bin"
dotnet build "$here/../stubs/WebHost/WebHost.csproj" -o "$here/web/bin"
cd "$here/web"
exec env MONO_IOMAP=all mono bin/WebHost.exe . "${1:-8080}"
