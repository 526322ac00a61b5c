#!/bin/sh
# Builds SunPopup.exe and the two stand-ins into out/, a game folder the program can be started in.
set -e
cd "$(dirname "$0")"
dotnet build src -c Release -o out --nologo -v q
gcc -shared -fPIC -O2 -o out/libuser32.so stubs/user32.c
cp -p stubs/GAME_原版.EXE out/
