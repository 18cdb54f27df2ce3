#!/usr/bin/env bash
# Serves the service the way IIS would: Mono's ASP.NET FastCGI server behind nginx,
# at http://127.0.0.1:8080/OrderShipmentNotificationService.svc. Ctrl-C stops both.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src/OrderShipmentNotificationService/OrderShipmentNotificationService.csproj
fastcgi-mono-server4 --applications=/:"$PWD/src/OrderShipmentNotificationService" --socket=tcp:127.0.0.1:9000 &
fastcgi=$!
trap 'kill $fastcgi' EXIT
nginx -p "$PWD/" -c nginx.conf -e stderr
