#!/bin/bash
# Stops what scripts/start.sh started (MariaDB stays up).
[ -f /tmp/cityserver-nginx/nginx.pid ] && kill "$(cat /tmp/cityserver-nginx/nginx.pid)" 2>/dev/null
[ -f /tmp/cityserver-fastcgi.pid ] && kill "$(cat /tmp/cityserver-fastcgi.pid)" 2>/dev/null
pkill -f "fastcgi-mono-server4.exe /applications=/:$(cd "$(dirname "$0")/.." && pwd)/001_CityServerAPI/" 2>/dev/null
sleep 1
exit 0
