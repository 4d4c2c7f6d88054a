#!/bin/bash
# Builds the program and runs the tests under Mono, with a registry and home folder of their own.
set -e
cd "$(dirname "$0")"
export MONO_REGISTRY_PATH="$(mktemp -d)"
export HOME="$(mktemp -d)"
dotnet test tests/JALVEMEX.Tests
