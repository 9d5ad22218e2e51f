#!/bin/bash
# Builds the site and serves it on http://127.0.0.1:${1:-8080}/ through fastcgi-mono-server4 and
# nginx until Ctrl-C; a missing database is first made from its App_Data/*.sql script.
set -e
cd "$(dirname "$0")"
port=${1:-8080}
site=$PWD/src/EAD_Project
dotnet build src/EAD_Project -nologo -v q
for sql in "$site"/App_Data/*.sql; do
    [ -e "$sql" ] && [ ! -e "${sql%.sql}.sqlite" ] && sqlite3 "${sql%.sql}.sqlite" < "$sql"
done
run=$(mktemp -d)
chmod 777 "$run"
cat > "$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi;
    proxy_temp_path $run/proxy;
    scgi_temp_path $run/scgi;
    uwsgi_temp_path $run/uwsgi;
    server {
        listen 127.0.0.1:$port;
        root $site;
        client_max_body_size 20m;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$((port + 1));
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$((port + 1)) &
fcgi=$!
nginx -c "$run/nginx.conf" -g 'daemon off;' &
web=$!
trap 'kill $fcgi $web 2>/dev/null; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
echo "Serving http://127.0.0.1:$port/"
wait
