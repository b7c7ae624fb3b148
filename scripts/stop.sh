#!/bin/bash
# Stops what scripts/start.sh started with the same CITYSERVER_RUN (MariaDB stays up); "stop.sh host"
# leaves the outside servers' stand-in running (other hosts share it).
RUN=${CITYSERVER_RUN:-/tmp/cityserver}
[ -f "$RUN/nginx.pid" ] && kill "$(cat "$RUN/nginx.pid")" 2>/dev/null
[ -f "$RUN/fastcgi.pid" ] && kill "$(cat "$RUN/fastcgi.pid")" 2>/dev/null
if [ "$1" != host ] && [ -f "$RUN/outside.pid" ]; then kill "$(cat "$RUN/outside.pid")" 2>/dev/null; rm -f "$RUN/outside.pid"; fi
sleep 1
exit 0
