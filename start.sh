#!/usr/bin/env bash
# Starts the game: the game server stand-in on 127.0.0.1:5080, then the host, which reads the
# player's taps from standard input (see README). Arguments go to the host (--data FOLDER).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Game.slnx -v q -nologo > /dev/null
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll --port 5080 > /dev/null &
server=$!
trap 'kill $server 2> /dev/null' EXIT
until (exec 3<> /dev/tcp/127.0.0.1/5080) 2> /dev/null; do sleep 0.2; done
dotnet host/bin/Debug/net10.0/Host.dll --server http://127.0.0.1:5080 "$@"
