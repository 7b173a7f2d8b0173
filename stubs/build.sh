#!/usr/bin/env bash
# Builds the stand-ins into stubs/bin/, beside an empty config.txt (the switch for seat control).
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p bin
dotnet build MDBOX_Sdk/MDBOX_Sdk.csproj -o bin
dotnet build Bass.Net/Bass.Net.csproj -o bin
gcc -shared -fPIC -o bin/libuser32.so user32/user32.c
touch bin/config.txt
