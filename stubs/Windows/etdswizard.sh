#!/bin/sh
# Starts eTdsWizard under Mono with the Windows parts it uses made to work here:
#   stubs/Windows/etdswizard.sh                          the wizard (bin/eTdsWizard.exe)
#   stubs/Windows/etdswizard.sh eTdsCorrection.exe True  another program of bin/, with its arguments
#   stubs/Windows/etdswizard.sh --setup                  only make the links below (e.g. before tests;
#                                                        then run with PATH=stubs/Windows:$PATH, cwd bin)
# (prefix "xvfb-run -a" where there is no display). ETDS_BIN names another program folder.
#
# The code keeps Windows paths; this script makes them lead somewhere:
# - Working folder: the program folder (bin). The wizard's app folder is the relative path
#   "C:\eTdsWizard". Mono (MONO_IOMAP=all) opens such a file as "C:/eTdsWizard/...", but checks,
#   lists and makes folders under the literal name "C:\eTdsWizard", so both names are linked to
#   bin: C:/eTdsWizard -> bin and "C:\eTdsWizard" -> bin. Likewise "C:\eTdsWizard\FVU" (the FVU
#   jar's folder as the ValidJAR config names it) -> bin/FVU, "C:\eTdsWizard\Templates" -> bin/Templates.
# - Java: the validator uses C:\Program Files\Zulu\zulu-17\bin when javaw.exe is found there; that
#   name is linked to the javaw stand-in, and this folder (javaw, cmd.sh) goes first on PATH.
# - Programs: Mono starts "C:\X\prog" as "/X/prog". So /eTdsWizard must exist: it is a link to
#   stubs/Windows/eTdsWizard, whose ValidateFVU.bat runs the batch the wizard wrote in bin with the
#   cmd.exe stand-in (cmd.sh). The DNF scanner "C:\eTdsDNF2122\eTdsDNF2122.exe": /eTdsDNF2122 ->
#   bin, plus the relative names. These two links are made when missing and / is writable
#   (root); otherwise the script says which links to make.
# - Captcha.exe is started as "<bin>\Captcha.exe " (with a trailing blank): a link of that name.
set -e
here=$(cd "$(dirname "$0")" && pwd)
bin=$(cd "${ETDS_BIN:-$here/../../bin}" && pwd)
exe=eTdsWizard.exe
case "$1" in *.exe|--setup) exe=$1; shift ;; esac

# link TARGET NAME: NAME (in bin) leads to TARGET; a real file or folder of that name is kept.
link() {
    if [ -e "$2" ] && [ ! -L "$2" ]; then echo "etdswizard.sh: '$bin/$2' is not a link, left as it is" >&2; return 0; fi
    ln -sfn "$1" "$2"
}
cd "$bin"
mkdir -p 'C:'
link .. 'C:/eTdsWizard'
link .. 'C:/eTdsDNF2122'
link . 'C:\eTdsWizard'
link FVU 'C:\eTdsWizard\FVU'
link Templates 'C:\eTdsWizard\Templates'
link "$here/javaw" 'C:\Program Files\Zulu\zulu-17\bin\javaw.exe'
link eTdsDNF2122.exe 'C:\eTdsDNF2122\eTdsDNF2122.exe'
link Captcha.exe 'Captcha.exe '
# pdftk, which Print starts as "C:\eTdsWizard\pdftk.exe" to merge the TRACES PDFs: Debian's pdftk.
[ -z "$(command -v pdftk)" ] || link "$(command -v pdftk)" pdftk.exe
# Print: with winpath.so (see below) "C:\X" paths lead through C:/, so Java is linked there
# too (java.exe for the Check JAVA button), and the report renderer, which Print starts itself,
# must be executable.
mkdir -p 'C:/Program Files/Zulu/zulu-17/bin'
link "$here/javaw.exe" 'C:/Program Files/Zulu/zulu-17/bin/javaw.exe'
link "$here/javaw.exe" 'C:/Program Files/Zulu/zulu-17/bin/java.exe'
[ ! -f eTdsWizardReport.exe ] || chmod +x eTdsWizardReport.exe

root_link() {
    if [ "$(readlink "$1" 2>/dev/null)" = "$2" ]; then return 0; fi
    # made when missing or left dangling by a copy that is gone
    if [ ! -e "$1" ] && [ -w / ]; then ln -sfn "$2" "$1"; return 0; fi
    echo "etdswizard.sh: programs under $1 will not start; make the link with: sudo ln -sfn '$2' '$1'" >&2
}
root_link /eTdsWizard "$here/eTdsWizard"
root_link /eTdsDNF2122 "$bin"
if [ "$exe" = "--setup" ]; then exit 0; fi

PATH="$here:$PATH"
MONO_IOMAP=all
# The returns' dates are day first (dd/MM/yyyy), as on an Indian Windows.
LANG=en_IN.UTF-8
# Backslashes as path separators for every file-system call (stubs/Windows/winpath.c), built by
# build.sh into the program folder.
[ ! -f "$bin/winpath.so" ] || LD_PRELOAD="$bin/winpath.so${LD_PRELOAD:+:$LD_PRELOAD}"
export PATH MONO_IOMAP LANG LD_PRELOAD
exec mono "$exe" "$@"
