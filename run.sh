#!/bin/bash
# Serves the site under Mono: fastcgi-mono-server4 on a unix socket behind nginx on 127.0.0.1.
# Usage: ./run.sh [site-dir] [port]   (defaults: ./web and 8080). Runs in the foreground; Ctrl-C stops both.
set -e
SITE=$(cd "${1:-$(dirname "$0")/web}" && pwd)
PORT=${2:-8080}
TMP=$(mktemp -d)
SOCK=$TMP/fastcgi.sock
mkdir -p "$TMP/body" "$TMP/fastcgi"
USERLINE=""
[ "$(id -u)" = 0 ] && USERLINE="user root;"
# Links and visitors spell page names in any case (the site was made for a case-insensitive server):
# map each page's name, in any case, to the file's own spelling.
CASEMAP=$(cd "$SITE" && find . -maxdepth 2 \( -name '*.aspx' -o -name '*.asmx' \) | sed 's|^\.||' |
  while read -r f; do printf '    "~*^%s$" "%s";\n' "$(printf '%s' "$f" | sed 's/[.]/[.]/g')" "$f"; done)
cat > "$TMP/nginx.conf" <<CONF
$USERLINE
worker_processes 1;
daemon off;
pid $TMP/nginx.pid;
error_log $TMP/error.log;
events { worker_connections 256; }
http {
  access_log off;
  client_body_temp_path $TMP/body;
  fastcgi_temp_path $TMP/fastcgi;
  proxy_temp_path $TMP/body;
  uwsgi_temp_path $TMP/body;
  scgi_temp_path $TMP/body;
  client_max_body_size 20m;
  include /etc/nginx/mime.types;
  map \$uri \$canon {
    default "";
$CASEMAP
  }
  server {
    if (\$canon) { rewrite ^ \$canon last; }
    listen 127.0.0.1:$PORT;
    root $SITE;
    index Index.aspx;
    location / {
      fastcgi_pass unix:$SOCK;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_param REQUEST_URI \$uri\$is_args\$args;
      fastcgi_index Index.aspx;
    }
  }
}
CONF
export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$SITE" /socket=unix:"$SOCK" /printlog=false &
MONO_PID=$!
nginx -c "$TMP/nginx.conf" &
NGINX_PID=$!
cleanup() { kill $NGINX_PID $MONO_PID 2>/dev/null; wait 2>/dev/null; rm -rf "$TMP"; }
trap cleanup EXIT INT TERM
echo "Serving $SITE at http://127.0.0.1:$PORT/"
wait -n $MONO_PID $NGINX_PID
