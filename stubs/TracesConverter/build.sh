#!/bin/bash
# Builds the stand-in for the TRACES PDF converter jars (see src/TracesPdfConverter.java) and
# writes it under the three names the wizard uses (frmMainForm.cs: strTracesJARName,
# strTraces27DJARName, strTraces16PartBJARName) into the folder given (default: ../../bin).
# Needs a JDK (Debian: default-jdk-headless).
set -e
here="$(cd "$(dirname "$0")" && pwd)"
out="${1:-$here/../../bin}"
mkdir -p "$out"
work="$(mktemp -d)"
trap 'rm -rf "$work"' EXIT
javac --release 8 -nowarn -d "$work/classes" "$here/src/TracesPdfConverter.java"
printf 'Main-Class: TracesPdfConverter\n' > "$work/manifest.txt"
jar cfm "$work/converter.jar" "$work/manifest.txt" -C "$work/classes" .
for name in TRACES-PDF-CONVERTERV1.4L.jar TRACES-PDF-CONVERTER-27D-V1.1.jar TRACES-PDF-Converter_Form16PartB.jar; do
  cp "$work/converter.jar" "$out/$name"
done
