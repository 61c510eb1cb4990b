#!/usr/bin/env bash
# Starts the game: builds, starts the stand-in game server on 127.0.0.1:$PORT, then runs the Player,
# which reads its commands from standard input. The server stops when the Player ends.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Game.sln -nologo -v q > /dev/null
PORT=${PORT:-8080}
mono stubs/GameServer/bin/Debug/net48/GameServer.exe "$PORT" > /dev/null &
SERVER=$!
trap 'kill $SERVER 2> /dev/null' EXIT
sleep 1
export UNITY_HOSTS="a.gameapp.example=127.0.0.1:$PORT,s-gameapp.example=127.0.0.1:$PORT,i.gameapp.example=127.0.0.1:$PORT"
export UNITY_DATA_DIR="${UNITY_DATA_DIR:-$PWD/data}"
export DEVICE_SETTINGS="${DEVICE_SETTINGS:-$PWD/Player/device.json}"
mono Player/bin/Debug/net48/Player.exe
