#!/usr/bin/env bash
# The printer stand-in: Debian's cups with printer-driver-cups-pdf, cupsd running and a queue PDF
# made the default, so that Print Report's preview and printing work under Mono. Printed pages go
# to ~/PDF. Run as root.
set -e
pgrep -x cupsd >/dev/null || cupsd
for i in 1 2 3 4 5 6 7 8 9 10; do lpstat -r >/dev/null 2>&1 && break; sleep 1; done
if ! lpstat -d 2>/dev/null | grep -q ': PDF$'; then
    lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null
    lpadmin -d PDF
fi
