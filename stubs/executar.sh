#!/usr/bin/env bash
# Builds everything, starts the service replacement (stubs/Servidor) in the background, runs the command given with
# HTTP_PROXY, HTTPS_PROXY and SSL_CERT_FILE pointing at it, then stops it. Exits as the command does.
set -euo pipefail
cd "$(dirname "$0")/.."
# Built before the settings are in force: with them NuGet would go through the replacement.
dotnet build ObviVan.sln -nologo -v q
porta=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
export SSL_CERT_FILE=$(mktemp)
log=${TMPDIR:-/tmp}/obvivan-servidor.log
dotnet stubs/Servidor/bin/Debug/net10.0/Servidor.dll "$porta" stubs/Servidor/bin/estado.json > "$log" 2>&1 &
servidor=$!
trap 'kill $servidor 2>/dev/null; rm -f "$SSL_CERT_FILE"' EXIT
until [ -s "$SSL_CERT_FILE" ] && (exec 3<>"/dev/tcp/127.0.0.1/$porta") 2>/dev/null; do
	kill -0 $servidor 2>/dev/null || { cat "$log"; exit 1; }
	sleep 0.2
done
export HTTP_PROXY=http://127.0.0.1:$porta HTTPS_PROXY=http://127.0.0.1:$porta
"$@"
