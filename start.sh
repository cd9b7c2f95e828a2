#!/usr/bin/env bash
# Starts the site: the SMTP sink (Python's smtpd, the mail server's stand-in), fastcgi-mono-server4
# for the web root, and nginx in front; prints the address and stops all three on exit.
# Settings (environment): ROOT (web root), HTTP_PORT (8080), FCGI_PORT (9000), SMTP_HOST (127.0.0.1,
# the loopback address of Web.config's smtpServer; the mail goes to its port 25), RUN (folder for
# logs, pids and mail.log).
set -eu
here=$(cd "$(dirname "$0")" && pwd)
ROOT=$(cd "${ROOT:-$here/IdeaWall/src}" && pwd)
HTTP_PORT=${HTTP_PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
SMTP_HOST=${SMTP_HOST:-127.0.0.1}
RUN=${RUN:-$here/.run}
mkdir -p "$RUN"
[ -f "$ROOT/bin/IdeaWall.dll" ] || dotnet build "$here/IdeaWall/IdeaWall.csproj" -v q

pids=()
stop() { kill "${pids[@]}" 2>/dev/null; wait 2>/dev/null; }
trap stop EXIT
trap 'exit 0' INT TERM

/usr/bin/python3 -u -m smtpd -n -c DebuggingServer "$SMTP_HOST:25" >> "$RUN/mail.log" 2>&1 &
pids+=($!)
fastcgi-mono-server4 "/applications=/:$ROOT" "/socket=tcp:127.0.0.1:$FCGI_PORT" > "$RUN/fastcgi.log" 2>&1 &
pids+=($!)
sed -e "s|@ROOT@|$ROOT|g" -e "s|@HTTP_PORT@|$HTTP_PORT|g" -e "s|@FCGI_PORT@|$FCGI_PORT|g" -e "s|@RUN@|$RUN|g" \
    "$here/etc/nginx.conf" > "$RUN/nginx.conf"
nginx -c "$RUN/nginx.conf" -g 'daemon off;' &
pids+=($!)
echo "IdeaWall: http://127.0.0.1:$HTTP_PORT/"
wait
