#!/bin/bash
# Starts the program on http://127.0.0.1:${PORT:-8080}/ : MariaDB (loaded), the API built into
# CityServer.API/bin, mono-fastcgi-server4 on 127.0.0.1:${FASTCGI_PORT:-9000} and nginx in front,
# and the outside servers' stand-in (stubs/outside) on 127.0.0.1:8089 and :2525 unless one already runs.
# Logs and pid files go to ${CITYSERVER_RUN:-/tmp/cityserver}. Run again to restart after a build.
set -e
cd "$(dirname "$0")/.."
ROOT=$(pwd)
PORT=${PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9000}
RUN=${CITYSERVER_RUN:-/tmp/cityserver}
export MONO_IOMAP=all
bash scripts/db.sh
dotnet build CityServer.API/CityServer.API.csproj -v q -nologo $BUILD_FLAGS
bash scripts/stop.sh host
mkdir -p "$RUN"
if ! (exec 3<>/dev/tcp/127.0.0.1/8089) 2>/dev/null && ! (exec 3<>/dev/tcp/127.0.0.1/2525) 2>/dev/null; then
  nohup /usr/bin/python3 stubs/outside/server.py </dev/null > "$RUN/outside.log" 2>&1 & echo $! > "$RUN/outside.pid"
fi
(cd CityServer.API; nohup fastcgi-mono-server4 /applications=/:"$ROOT/CityServer.API/" \
  /socket=tcp:127.0.0.1:$FASTCGI_PORT </dev/null > "$RUN/fastcgi.log" 2>&1 & echo $! > "$RUN/fastcgi.pid")
sed -e "s|@PORT@|$PORT|; s|@FASTCGI_PORT@|$FASTCGI_PORT|; s|@WEBROOT@|$ROOT/CityServer.API|; s|@RUN@|$RUN|g" \
  deploy/nginx.conf > "$RUN/nginx.conf"
nginx -c "$RUN/nginx.conf" </dev/null >/dev/null 2>&1
for i in $(seq 1 60); do
  code=$(curl -s -m 60 -o /dev/null -w '%{http_code}' -X POST -H "Content-Type: application/json" -d '{}' \
    "http://127.0.0.1:$PORT/Services/Dictionary.svc/json/getcities")
  [ "$code" = 200 ] && break
  sleep 1
done
[ "$code" = 200 ] || { echo "CityServer API did not answer on http://127.0.0.1:$PORT/ (see $RUN)" >&2; exit 1; }
echo "CityServer API on http://127.0.0.1:$PORT/"
