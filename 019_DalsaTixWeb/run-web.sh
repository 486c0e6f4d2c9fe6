#!/usr/bin/env bash
# Starts the web application of 019 under Mono's xsp4 at http://localhost:8080/: the library and
# what it needs are built into the site's bin folder first.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here/../Enterprise/Enterprise.csproj" -o "$here/web/bin"
cd "$here/web"
exec env MONO_IOMAP=all xsp4 --root . --port 8080 --nonstop
