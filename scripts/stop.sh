#!/bin/bash
# Stops what scripts/start.sh started with the same CITYSERVER_RUN (MariaDB stays up).
RUN=${CITYSERVER_RUN:-/tmp/cityserver}
[ -f "$RUN/nginx.pid" ] && kill "$(cat "$RUN/nginx.pid")" 2>/dev/null
[ -f "$RUN/fastcgi.pid" ] && kill "$(cat "$RUN/fastcgi.pid")" 2>/dev/null
sleep 1
exit 0
