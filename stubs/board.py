#!/usr/bin/env python3
# Stand-in for the USB video capture board, which can't be had here. It opens a pseudo-terminal,
# shows it as the serial port /dev/ttyUSB<n> and prints that name. To the query byte 0x08 it
# answers the capture controller's firmware version, to 0x09 the main controller's: one byte,
# major number in the high nibble and minor in the low, 0 for "not ready"; a negative version
# gives no answer.
# Usage: board.py CAPTURE MAIN, e.g. board.py 0x13 0x21. Mono needs ptyioctl.so to open the port.
import os
import signal
import sys
import tty

capture, main = (int(version, 0) for version in sys.argv[1:3])
master, slave = os.openpty()
tty.setraw(slave)
n = 0
while os.path.lexists('/dev/ttyUSB%d' % n):
    n += 1
link = '/dev/ttyUSB%d' % n
os.symlink(os.ttyname(slave), link)
signal.signal(signal.SIGTERM, lambda signum, frame: sys.exit(0))
signal.signal(signal.SIGINT, lambda signum, frame: sys.exit(0))
print(link, flush=True)
try:
    while True:
        for query in os.read(master, 64):
            version = {0x08: capture, 0x09: main}.get(query, -1)
            if version >= 0:
                os.write(master, bytes([version]))
finally:
    os.unlink(link)
