#!/usr/bin/env bash
# The start command: the database, the game server stand-in, then the game reading typed lines.
set -euo pipefail
cd "$(dirname "$0")"
bash db/setup.sh >&2
dotnet build start/Start.csproj -nologo -v q >&2
dotnet build stubs/GameServer/GameServer.csproj -nologo -v q >&2
port=${GAME_SERVER_PORT:-8085}
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll --port "$port" > gameserver.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until (exec 3<>/dev/tcp/localhost/"$port") 2>/dev/null; do sleep 0.2; done
# The game's server address is fixed in its code; the proxy setting points it at the stand-in.
http_proxy=http://localhost:$port dotnet start/bin/Debug/net10.0/Start.dll
