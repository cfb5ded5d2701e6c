#!/bin/sh
# Not a batch file: a shell script that runs the wizard's batch file. The wizard writes
# C:\eTdsWizard\ValidateFVU.bat and starts it (CreateeTDSFile.ValidateWithJAR). File access
# puts that file in the app folder, but Mono starts "C:\eTdsWizard\ValidateFVU.bat" as
# "/eTdsWizard/ValidateFVU.bat", and the start script (../etdswizard.sh) points /eTdsWizard at
# this folder. The wizard has made the app folder the current directory, so the batch it wrote is
# ./ValidateFVU.bat (or, without MONO_IOMAP, the file named "C:\eTdsWizard\ValidateFVU.bat");
# the newer one is run with the cmd.exe stand-in.
here=$(dirname "$(readlink -f "$0")")
bat=$(ls -t ./ValidateFVU.bat './C:\eTdsWizard\ValidateFVU.bat' 2>/dev/null | head -n 1)
exec "$here/../cmd.sh" "$bat"
