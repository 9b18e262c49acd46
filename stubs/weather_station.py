#!/usr/bin/env python3
"""STAND-IN for the weather station device on a serial port.

Opens a pseudo-terminal, links its path where it is told (e.g. /dev/ttyUSB0, where Mono's
SerialPort.GetPortNames() and so DeviceScanningForm find it) and answers the three protocols the
station classes speak:
  - VantageProWeatherStation: the wake-up CR is answered with LF CR; "LOOP 1" CR with ACK and one
    99-byte LOOP packet (barometer, outside temperature, wind speed and direction, outside
    humidity where the class reads them; CRC included);
  - AltaComIIWeatherStation: 'l' with its space-separated line ending in CR;
  - ACom4xWeatherStation: 'r' with its comma-separated line ending in CR LF.
The readings come from the command line, or from a file of name=value lines (temperature,
humidity, barometer, wind_speed, wind_direction) that is read again for every request, so a run
can change the weather. Bytes a station class left unread are dropped before the next answer.

    python3 stubs/weather_station.py --link /dev/ttyUSB0 --temperature 72.5 --humidity 45 ...
    python3 stubs/weather_station.py --build   # only builds the LD_PRELOAD library

Mono raises DTR and RTS when it opens a port, which a pseudo-terminal refuses, and a
pseudo-terminal keeps unread input across a close, which a port drops: the program must run with
LD_PRELOAD=stubs/build/libmodemlines.so (built from modemlines.c by this script).
"""
import argparse
import os
import select
import struct
import subprocess
import sys
import tty

HERE = os.path.dirname(os.path.abspath(__file__))
LIBRARY = os.path.join(HERE, 'build', 'libmodemlines.so')
FIELDS = ('temperature', 'humidity', 'barometer', 'wind_speed', 'wind_direction')


def build_library():
    """Builds the LD_PRELOAD library that lets Mono set the modem lines on the pseudo-terminal."""
    source = os.path.join(HERE, 'modemlines.c')
    if not os.path.exists(LIBRARY) or os.path.getmtime(LIBRARY) < os.path.getmtime(source):
        os.makedirs(os.path.dirname(LIBRARY), exist_ok=True)
        subprocess.check_call(['gcc', '-shared', '-fPIC', '-O2', '-o', LIBRARY, source, '-ldl'])
    return LIBRARY


def readings(args):
    values = {name: getattr(args, name) for name in FIELDS}
    if args.file and os.path.exists(args.file):
        with open(args.file) as f:
            for line in f:
                name, _, value = line.partition('=')
                if name.strip() in values and value.strip():
                    values[name.strip()] = float(value)
    return values


def crc16(data):
    """The CCITT CRC the Vantage protocol appends to its packets."""
    crc = 0
    for byte in data:
        crc ^= byte << 8
        for _ in range(8):
            crc = ((crc << 1) ^ 0x1021) if crc & 0x8000 else (crc << 1)
            crc &= 0xFFFF
    return crc


def loop_packet(r):
    packet = bytearray(99)
    packet[0:3] = b'LOO'
    packet[3] = ord('P')                                   # bar trend not available (rev A)
    struct.pack_into('<H', packet, 5, 0)                   # next archive record
    struct.pack_into('<H', packet, 7, int(round(r['barometer'] * 1000)))
    struct.pack_into('<h', packet, 12, int(round(r['temperature'] * 10)))
    packet[14] = int(round(r['wind_speed'])) & 0xFF
    packet[15] = packet[14]                                # 10-minute average wind speed
    struct.pack_into('<H', packet, 16, int(round(r['wind_direction'])))
    packet[33] = int(round(r['humidity'])) & 0xFF
    packet[95:97] = b'\n\r'
    struct.pack_into('>H', packet, 97, crc16(packet[:97]))
    return bytes(packet)


def altacom_line(r):
    tokens = ['0'] * 15
    tokens[2] = '%.2f' % r['barometer']
    tokens[3] = '%.1f' % r['temperature']
    tokens[4] = '%.1f' % r['humidity']
    tokens[13] = '%.0f' % r['wind_direction']
    tokens[14] = '%.1f' % r['wind_speed']
    return (' '.join(tokens) + '\r').encode('ascii')


def acom4x_line(r):
    tokens = ['R', '0', '0', '0', '0', '0',
              '%.2f' % r['barometer'], '%.1f' % r['temperature'], '%.1f' % r['humidity'],
              '%.1f' % r['wind_speed'], '%.0f' % r['wind_direction']]
    return (','.join(tokens) + '\r\n').encode('ascii')


def drain(slave):
    """Drops what the station class left unread in the terminal's input."""
    while select.select([slave], [], [], 0)[0]:
        if not os.read(slave, 4096):
            break


def serve(args):
    master, slave = os.openpty()
    tty.setraw(slave)
    path = os.ttyname(slave)
    if args.link:
        if os.path.lexists(args.link):
            os.remove(args.link)
        os.symlink(path, args.link)
    print(args.link or path, flush=True)
    pending = b''
    try:
        while True:
            pending += os.read(master, 256)
            while pending:
                r = readings(args)
                if pending.startswith(b'LOOP'):
                    if b'\r' not in pending:
                        break
                    pending = pending[pending.index(b'\r') + 1:]
                    os.write(master, b'\x06' + loop_packet(r))
                elif pending[:1] in (b'\r', b'\n'):
                    pending = pending[1:]
                    drain(slave)
                    os.write(master, b'\n\r')
                elif pending[:1] == b'l':
                    pending = pending[1:]
                    drain(slave)
                    os.write(master, altacom_line(r))
                elif pending[:1] == b'r':
                    pending = pending[1:]
                    drain(slave)
                    os.write(master, acom4x_line(r))
                elif b'LOOP'.startswith(pending[:4]):
                    break                                  # the rest of a LOOP command is coming
                else:
                    pending = pending[1:]
    finally:
        if args.link and os.path.islink(args.link):
            os.remove(args.link)


def main():
    parser = argparse.ArgumentParser(description='Weather station stand-in on a pseudo-terminal.')
    parser.add_argument('--link', help='path to link to the pseudo-terminal, e.g. /dev/ttyUSB0')
    parser.add_argument('--file', help='file of name=value readings, read again for every request')
    parser.add_argument('--build', action='store_true', help='only build the LD_PRELOAD library')
    parser.add_argument('--temperature', type=float, default=72.5, help='degrees F')
    parser.add_argument('--humidity', type=float, default=45.0, help='percent')
    parser.add_argument('--barometer', type=float, default=29.92, help='inHg')
    parser.add_argument('--wind-speed', dest='wind_speed', type=float, default=6.0, help='mph')
    parser.add_argument('--wind-direction', dest='wind_direction', type=float, default=200.0, help='degrees')
    args = parser.parse_args()
    build_library()
    if not args.build:
        serve(args)


if __name__ == '__main__':
    sys.exit(main())
