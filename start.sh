#!/bin/sh
# Starts the game: builds it, starts the stand-in for the game's server on loopback, and runs the
# host (example/) with the game's requests sent to the stand-in through http_proxy.
# Settings: PORT (8765), LATEST, the latest version the stand-in announces (1.1); options go to the host.
cd "$(dirname "$0")"
dotnet build Game.slnx -v q -nologo >&2 || exit 1
port=${PORT:-8765}
dotnet stubs/Server/bin/Debug/net10.0/Server.dll "http://127.0.0.1:$port" "${LATEST:-1.1}" >/dev/null &
server=$!
trap 'kill $server' EXIT
until curl -s "http://127.0.0.1:$port" >/dev/null; do sleep 0.2; done
http_proxy="http://127.0.0.1:$port" dotnet example/bin/Debug/net10.0/Example.dll "$@"
