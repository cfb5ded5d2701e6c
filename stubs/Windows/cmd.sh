#!/bin/sh
# Stand-in for cmd.exe running a batch file, enough for the ValidateFVU.bat that the wizard writes
# (CreateeTDSFile.ValidateWithJAR): "@echo off", "rem", "echo", "set NAME=VALUE" and
# "set "NAME=VALUE"" (with %NAME% and %% expanded; PATH and CLASSPATH lists turn from ";" to ":"),
# and program lines ("javaw -jar "..." "..." ..."). Backslashes in paths become "/"; a path such
# as "C:/eTdsWizard/..." is then found through the links the start script makes in the app
# folder (it is handed on resolved). Exit code: that of the last program run.
#   cmd.sh <file.bat>
[ -r "$1" ] || { echo "cmd.sh: cannot read batch file '$1'" >&2; exit 1; }
rc=0

# %NAME% -> value of the variable (PATH whatever its case), %% -> %.
expand() {
    printf '%s' "$1" | awk '{
        out = ""; s = $0
        while ((i = index(s, "%")) > 0) {
            out = out substr(s, 1, i - 1); s = substr(s, i + 1)
            if (substr(s, 1, 1) == "%") { out = out "%"; s = substr(s, 2); continue }
            j = index(s, "%")
            name = substr(s, 1, j - 1)
            if (j > 0 && name ~ /^[A-Za-z_][A-Za-z0-9_]*$/) {
                u = toupper(name); v = (u in ENVIRON) ? ENVIRON[u] : ENVIRON[name]
                out = out v; s = substr(s, j + 1)
            } else out = out "%"
        }
        printf "%s", out s
    }'
}

# A ";" list of Windows paths -> a ":" list of paths here (drive paths resolved as in drive(),
# left out when they lead nowhere).
pathlist() {
    out=; old_ifs=$IFS; IFS=';'; set -f
    for e in $1; do
        [ -n "$e" ] || continue
        case "$e" in [A-Za-z]:/*) e=$(drive "$e"); case "$e" in *:*) continue ;; esac ;; esac
        out=${out:+$out:}$e
    done
    IFS=$old_ifs; set +f
    printf '%s' "$out"
}

# A drive path ("C:/...") is a folder under the current one; it is given on with its links
# resolved, as a ":" in a path would split PATH or Java's class path.
drive() {
    case "$1" in [A-Za-z]:/*) readlink -m -- "$PWD/$1" ;; *) printf '%s' "$1" ;; esac
}

while IFS= read -r line || [ -n "$line" ]; do
    line=$(printf '%s' "$line" | tr -d '\r' | sed 's/^[ 	]*@*//')
    word=$(printf '%s' "$line" | awk '{ print tolower($1) }')
    case "$word" in
        ""|rem|::*) continue ;;
        echo) [ "$(printf '%s' "$line" | awk '{ print tolower($2) }')" = off ] || printf '%s\n' "$(expand "$(printf '%s' "$line" | sed 's/^[^ ]*[ ]*//')")"; continue ;;
        set)
            rest=${line#* }
            case "$rest" in \"*) rest=${rest#\"}; rest=${rest%\"*} ;; esac
            name=${rest%%=*}
            value=$(expand "${rest#*=}" | tr '\\' '/')
            case "$(printf '%s' "$name" | tr '[:lower:]' '[:upper:]')" in
                PATH) PATH=$(pathlist "$value"); export PATH ;;
                CLASSPATH) CLASSPATH=$(pathlist "$value"); export CLASSPATH ;;
                *) export "$name=$value" ;;
            esac
            continue ;;
    esac
    # A program line: split into words ("..." keeps blanks, "" is an empty word).
    words=$(printf '%s' "$line" | awk '{
        s = $0; n = length(s); i = 1
        while (i <= n) {
            c = substr(s, i, 1)
            if (c == " " || c == "\t") { i++; continue }
            w = ""
            while (i <= n && (c = substr(s, i, 1)) != " " && c != "\t") {
                if (c == "\"") { j = index(substr(s, i + 1), "\""); if (j == 0) j = n - i + 1; w = w substr(s, i + 1, j - 1); i += j + 1 }
                else { w = w c; i++ }
            }
            print "W" w
        }
    }')
    set --
    while IFS= read -r w; do
        w=$(expand "${w#W}" | tr '\\' '/')
        w=$(drive "$w")
        set -- "$@" "$w"
    done <<WORDS
$words
WORDS
    [ $# -gt 0 ] || continue
    "$@"
    rc=$?
done < "$1"
exit $rc
