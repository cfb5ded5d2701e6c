#!/bin/bash
# Builds the stand-in for the NSDL File Validation Utility (see src/FVU.java) into
#   <folder>/<jar name>        (defaults: ../../bin/FVU and FVU.jar)
# The folder and name must match the ValidJAR config row of the year (FilePath "@AppPath\FVU",
# FileName "FVU.jar"). Needs a JDK (Debian: default-jdk-headless).
set -e
here="$(cd "$(dirname "$0")" && pwd)"
out="${1:-$here/../../bin/FVU}"
name="${2:-FVU.jar}"
mkdir -p "$out"
work="$(mktemp -d)"
trap 'rm -rf "$work"' EXIT
javac --release 8 -nowarn -d "$work/classes" "$here/src/FVU.java"
printf 'Main-Class: FVU\n' > "$work/manifest.txt"
jar cfm "$out/$name" "$work/manifest.txt" -C "$work/classes" .
