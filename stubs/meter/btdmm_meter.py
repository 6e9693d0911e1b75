#!/usr/bin/env python3
# Stand-in for the BTDMM multimeter, for testing without the device.
# Opens a pseudo-terminal, links its slave under a serial port name (default /dev/ttyUSB9)
# and answers the meter's 6-byte request/reply protocol as DeviceClass reads it.
# Mono needs ptyioctl.so (LD_PRELOAD) to open a pseudo-terminal as a serial port.
import argparse, collections, math, os, select, signal, sys, time, tty

CMD_GET_MEAS, CMD_GET_DEVICE_INFO = 0x41, 0x45
MODEL_IDS = {50: 10, 80: 13}
DIGIT_L = 10
NO_DATA = bytes([0xFF] * 4)


def encode(x, func):
    """Encode a number (in the function's display unit) into the 4 reading bytes."""
    ax = abs(x)
    for frac in range(4, -1, -1):        # most fractional digits that still fit 5 digits
        n = int(round(ax * 10 ** frac))
        if n <= 99999:
            digits, neg = [int(c) for c in "%05d" % n], x < 0 and n > 0   # no "-0.0000"
            break
    else:                                # too large: overload, all digits L
        digits, frac, neg = [DIGIT_L] * 5, 0, x < 0
    # byte 2 bits 0-2: DeviceClass scales by 10^-(bits), i.e. they hold the fractional digits
    b2 = (digits[4] << 4) | (0x08 if neg else 0) | frac
    return bytes([(digits[0] << 4) | digits[1], (digits[2] << 4) | digits[3], b2, func & 0x1F])


def frame(cmd, data):
    f = bytes([cmd]) + bytes(data)
    return f + bytes([sum(f) & 0xFF])


def main():
    ap = argparse.ArgumentParser(description="Stand-in for the BTDMM multimeter on a pseudo-terminal.")
    ap.add_argument("path", nargs="?", help="link path (same as --link)")
    ap.add_argument("--link", default=None, help="link path listed as a serial port (default /dev/ttyUSB9)")
    ap.add_argument("--version", default="1.2.3", help="firmware version a.b.c (default 1.2.3)")
    ap.add_argument("--model", type=int, choices=sorted(MODEL_IDS), default=80)
    ap.add_argument("--func", type=int, default=2, help="function code 1..28 (default 2 = DC V)")
    src = ap.add_mutually_exclusive_group()
    src.add_argument("--value", type=float, help="constant reading (default 1.2345)")
    src.add_argument("--sine", type=float, nargs=2, metavar=("MIN", "MAX"), help="slow sine between MIN and MAX")
    ap.add_argument("--period", type=float, default=60.0, help="sine period in seconds (default 60)")
    ap.add_argument("--interval", type=float, default=1.0, help="seconds between readings (default 1.0)")
    a = ap.parse_args()
    link = a.link or a.path or "/dev/ttyUSB9"
    if not 1 <= a.func <= 28:
        ap.error("--func must be 1..28")
    if not all(math.isfinite(v) for v in [a.value or 0] + (a.sine or [])):
        ap.error("--value/--sine must be finite numbers")
    if a.interval <= 0 or a.period <= 0:
        ap.error("--interval and --period must be positive")
    try:
        ver = [int(v) for v in a.version.split(".")]
        if len(ver) != 3 or not all(0 <= v <= 255 for v in ver):
            raise ValueError
    except ValueError:
        ap.error("--version must be three numbers 0..255, e.g. 1.2.3")
    info = bytes(ver + [MODEL_IDS[a.model]])

    master, slave = os.openpty()         # the slave fd stays open, so the master never gets EIO
    tty.setraw(slave)
    slave_name = os.ttyname(slave)
    if os.path.lexists(link):
        if not os.path.islink(link):
            sys.exit("%s exists and is not a symlink; not replacing it" % link)
        os.unlink(link)
    os.symlink(slave_name, link)

    def stop(signum, _frame):
        raise SystemExit(0)
    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)

    start = time.monotonic()
    next_at = start + a.interval
    unread = collections.deque(maxlen=60)   # readings not yet read by the program
    newest = None
    rx = b""
    try:
        print("meter ready on %s -> %s" % (link, slave_name), flush=True)
        while True:
            now = time.monotonic()
            while now >= next_at:             # produce the readings that are due
                if a.sine:
                    lo, hi = a.sine
                    x = (lo + hi) / 2 + (hi - lo) / 2 * math.sin(2 * math.pi * (next_at - start) / a.period)
                else:
                    x = 1.2345 if a.value is None else a.value
                newest = encode(x, a.func)
                unread.append(newest)
                next_at += a.interval
            r, _, _ = select.select([master], [], [], max(0.0, next_at - time.monotonic()))
            if not r:
                continue
            try:
                rx += os.read(master, 256)
            except OSError:                   # should not happen while we hold the slave
                time.sleep(0.1)
                continue
            while len(rx) >= 6:
                req = rx[:6]
                if req[0] not in (CMD_GET_MEAS, CMD_GET_DEVICE_INFO) or sum(req[:5]) & 0xFF != req[5]:
                    rx = rx[1:]               # bad checksum or unknown command: resync by one byte
                    continue
                rx = rx[6:]
                if req[0] == CMD_GET_DEVICE_INFO:
                    data = info
                elif newest is None:
                    data = NO_DATA
                else:
                    if req[1] == 0 and unread:
                        data = unread.popleft()   # oldest unread
                    else:
                        data = newest             # newest; everything older counts as read
                        unread.clear()
                    if not unread:                # last data: nothing unread remains
                        data = data[:3] + bytes([data[3] | 0x80])
                os.write(master, frame(req[0] | 0x80, data))
    finally:
        if os.path.islink(link) and os.readlink(link) == slave_name:
            os.unlink(link)


if __name__ == "__main__":
    main()
