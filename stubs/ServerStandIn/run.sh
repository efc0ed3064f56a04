#!/usr/bin/env bash
# Starts the management-service stand-in on 127.0.0.1 (https 8443, http 80). It makes, once, a
# certificate for 127.0.0.1 and the service's host names and makes Mono trust it (cert-sync),
# points those host names at 127.0.0.1 in /etc/hosts, and keeps its data in a copy of data.json.
set -e
here="$(cd "$(dirname "$0")" && pwd)"
state="${STANDIN_STATE:-$HOME/.ixmelix/standin}"
mkdir -p "$state"

if [ ! -f "$state/standin.crt" ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 365 -subj "/CN=IxmeLix management-service stand-in" \
        -keyout "$state/standin.key" -out "$state/standin.crt" \
        -addext "subjectAltName=IP:127.0.0.1,DNS:localhost,DNS:api.fabrikam.example,DNS:cc.fabrikam.example" \
        -addext "basicConstraints=critical,CA:TRUE" 2>/dev/null
    cert-sync --user "$state/standin.crt" >/dev/null
    if [ -w /etc/ssl/certs ]; then cert-sync "$state/standin.crt" >/dev/null || true; fi
fi

hosts="127.0.0.1 connection-check.example api.fabrikam.example cc.fabrikam.example"
if ! grep -q "connection-check.example" /etc/hosts; then echo "$hosts" >> /etc/hosts; fi

[ -f "$state/data.json" ] || cp "$here/data.json" "$state/data.json"

dotnet build "$here/ServerStandIn.csproj" -v q -nologo >/dev/null
export STANDIN_DATA="$state/data.json" STANDIN_CERT_DIR="$state"
exec dotnet "$here/bin/Debug/net10.0/ServerStandIn.dll"
