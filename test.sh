#!/bin/bash
# Builds and starts the site on a loopback port (PORT, 8090 unless told), runs the tests in tests/
# against it, stops what it started, and exits with the tests' status.
cd "$(dirname "$0")"
port=${PORT:-8090}
./start.sh "$port" &
site=$!
trap 'kill $site; wait $site' EXIT
for i in $(seq 300); do
    curl -sf -o /dev/null "http://127.0.0.1:$port/Rules/Index" && break
    sleep 1
done
SITE_URL="http://127.0.0.1:$port" dotnet test tests
