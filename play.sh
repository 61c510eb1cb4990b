#!/usr/bin/env bash
# Starts the game: builds, starts the stand-in game server on 127.0.0.1:$PORT, then runs the Player,
# which reads its commands from standard input. A server it started stops when the Player ends; one already
# listening on the port is used as it is.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Game.sln -nologo -v q > /dev/null
PORT=${PORT:-8080}
if ! (echo > "/dev/tcp/127.0.0.1/$PORT") 2> /dev/null; then  # a server already running there keeps its accounts
	mono stubs/GameServer/bin/Debug/net48/GameServer.exe "$PORT" > /dev/null &
	SERVER=$!
	trap 'kill $SERVER 2> /dev/null' EXIT
	sleep 1
fi
export UNITY_HOSTS="a.gameapp.example=127.0.0.1:$PORT,s-gameapp.example=127.0.0.1:$PORT,i.gameapp.example=127.0.0.1:$PORT"
export UNITY_DATA_DIR="${UNITY_DATA_DIR:-$PWD/data}"
export DEVICE_SETTINGS="${DEVICE_SETTINGS:-$PWD/Player/device.json}"
mono Player/bin/Debug/net48/Player.exe
