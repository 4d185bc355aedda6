#!/usr/bin/env bash
# Starts the game the way a player runs it: builds it, makes the Glorious song package with the
# game's own tools if it is missing, starts the download-server stand-in on that package, runs
# the game with http_proxy pointing at the stand-in, and stops the stand-in when the game ends.
# Usage: ./start.sh [SCENE] < commands     (the game's data folder: $PERSISTENT_DATA_PATH)
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
build="$here/build"
mkdir -p "$build"
dotnet build "$here/start" -c Release -o "$build/bin" -nologo > "$build/build.log" 2>&1 || { cat "$build/build.log"; exit 1; }
package="$build/package"
if [ ! -f "$package/Songs/Glorious/Glorious.nt" ]; then
	mkdir -p "$package"
	(cd "$package" && dotnet "$build/bin/Start.dll" --make-songs)
	cp "$here/stubs/Glorious.jpg" "$here/stubs/Glorious.mp3" "$package/Songs/Glorious/"
fi
coproc SERVER { exec python3 "$here/stubs/download_server.py" "$package/Songs" 0; }
server_pid=$SERVER_PID
trap 'kill $server_pid 2>/dev/null' EXIT
read -r port <&"${SERVER[0]}"
http_proxy="http://127.0.0.1:$port" no_proxy= NO_PROXY= dotnet "$build/bin/Start.dll" "$@"
