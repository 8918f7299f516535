#!/usr/bin/env python3
"""Stand-in for Microsoft SQL Server, which can't be had here (a stub, not the product).
A small TDS 7.4 listener on 127.0.0.1 that hands every statement to sqlite3, after running
the SQL files it is given (the schema, then a seed), with the few T-SQL rewrites this code
needs, and the platform's paging procedure UP_GetRecordByPageOrder answered here.
Usage: tds.py PORT DBFILE [SQLFILE ...]"""
import datetime, re, socketserver, sqlite3, struct, sys, threading

COLLATION = struct.pack('<IB', 0x00D00804, 0)  # Chinese_PRC_CI_AS: code page 936
lock = threading.Lock()


def u16(n):
    return struct.pack('<H', n)


def bvarchar(s):
    return bytes([len(s)]) + s.encode('utf-16-le')


def envchange(kind, new, old=b''):
    body = bytes([kind, len(new) // 2 if kind != 7 else len(new)]) + new + bytes([len(old) // 2]) + old
    return b'\xe3' + u16(len(body)) + body


def done(status=0, count=0):
    return b'\xfd' + struct.pack('<HHQ', status, 0, count)


def tsql(sql):
    """What sqlite cannot read of this code's T-SQL: top N, DateDiff's unit, identity(1,1)."""
    sql = re.sub(r'(?i)\bDateDiff\(\s*(\w+)\s*,', r"DateDiff('\1',", sql)
    sql = re.sub(r'(?i)\w+\s+identity\(\s*1\s*,\s*1\s*\)', 'integer', sql)
    top = re.match(r'(?is)\s*select\s+top\s+(\d+)\s+(.*)', sql)
    return 'select %s limit %s' % (top.group(2), top.group(1)) if top else sql


def page_by_order(p):
    """exec UP_GetRecordByPageOrder: one page of fldName from tblName, ordered by OrderfldName."""
    sql = 'select %s from %s' % (p['fldName'], p['tblName'])
    if (p['strWhere'] or '').strip():
        sql += ' where ' + p['strWhere']
    sql += ' order by %s%s' % (p['OrderfldName'], ' desc' if p['OrderType'] else '')
    return sql + ' limit %d offset %d' % (p['PageSize'], (p['PageIndex'] - 1) * p['PageSize'])


def results(cur):
    if not cur.description:
        return done(0x10, max(cur.rowcount, 0))
    rows = cur.fetchall()
    kinds = []
    for i in range(len(cur.description)):
        seen = {type(r[i]) for r in rows if r[i] is not None}
        kinds.append(seen.pop() if len(seen) == 1 and seen <= {int, float} else str)
    out = b'\x81' + u16(len(kinds))
    for d, k in zip(cur.description, kinds):
        out += b'\0\0\0\0\x01\0' + (b'\x26\x08' if k is int else b'\x6d\x08' if k is float
                                   else b'\xe7' + u16(8000) + COLLATION) + bvarchar(d[0])
    for r in rows:
        out += b'\xd1'
        for v, k in zip(r, kinds):
            if k is str:
                s = b'' if v is None else str(v).encode('utf-16-le')
                out += b'\xff\xff' if v is None else u16(len(s)) + s
            else:
                out += b'\0' if v is None else b'\x08' + struct.pack('<q' if k is int else '<d', v)
    return out + done(0x10, len(rows))


def rpc_params(d, i):
    """The parameters of an RPC call, as (name, value) in order."""
    out = []
    while i < len(d):
        name = d[i + 1:i + 1 + 2 * d[i]].decode('utf-16-le')
        i += 1 + 2 * d[i] + 1
        t = d[i]
        if t in (0x26, 0x68, 0x6D):  # INTN, BITN, FLTN
            n = d[i + 2]
            raw, i = d[i + 3:i + 3 + n], i + 3 + n
            v = None if not n else struct.unpack('<d', raw)[0] if t == 0x6D else int.from_bytes(raw, 'little', signed=True)
        elif t in (0xE7, 0xA7, 0xEF, 0xAF):  # NVARCHAR, VARCHAR, NCHAR, CHAR
            plp = struct.unpack_from('<H', d, i + 1)[0] == 0xFFFF
            i += 8
            if plp:
                raw, v = b'', struct.unpack_from('<Q', d, i)[0]
                i += 8
                while v != 0xFFFFFFFFFFFFFFFF:
                    n = struct.unpack_from('<I', d, i)[0]
                    raw, i = raw + d[i + 4:i + 4 + n], i + 4 + n
                    if not n:
                        break
            else:
                n = v = struct.unpack_from('<H', d, i)[0]
                raw, i = d[i + 2:i + 2 + n % 0xFFFF], i + 2 + n % 0xFFFF
            if v != 0xFFFF and v != 0xFFFFFFFFFFFFFFFF:
                v = raw.decode('utf-16-le' if t in (0xE7, 0xEF) else 'cp936')
            else:
                v = None
        else:
            raise sqlite3.NotSupportedError('parameter type 0x%02X' % t)
        out.append((name, v))
    return out


class Handler(socketserver.BaseRequestHandler):
    def recv(self, n):
        data = b''
        while len(data) < n:
            part = self.request.recv(n - len(data))
            if not part:
                raise EOFError
            data += part
        return data

    def send(self, data, kind=4):
        for at in range(0, max(len(data), 1), 4088):
            chunk, last = data[at:at + 4088], at + 4088 >= len(data)
            self.request.sendall(struct.pack('>BBHHBB', kind, last, len(chunk) + 8, 0, 1, 0) + chunk)

    def handle(self):
        try:
            while True:
                kind, data = 0, b''
                while True:
                    head = self.recv(8)
                    kind, data = head[0], data + self.recv(struct.unpack('>H', head[2:4])[0] - 8)
                    if head[1] & 1:
                        break
                self.send(self.answer(kind, data))
        except (EOFError, ConnectionError):
            pass

    def answer(self, kind, data):
        if kind == 0x12:  # PRELOGIN: version, no encryption, instance ok, no MARS
            return (b'\0\0\x15\0\x06\x01\0\x1b\0\x01\x02\0\x1c\0\x01\x04\0\x1d\0\x01\xff'
                    + b'\x0b\0\0\0\0\0' + b'\x02' + b'\0' + b'\0')
        if kind == 0x10:  # LOGIN7
            ack = b'\x01\x74\0\0\x04' + bvarchar('Microsoft SQL Server') + b'\x0b\0\0\0'
            return (envchange(1, 'signin'.encode('utf-16-le')) + envchange(7, COLLATION)
                    + envchange(4, '4096'.encode('utf-16-le'), '4096'.encode('utf-16-le'))
                    + b'\xad' + u16(len(ack)) + ack + done())
        if kind not in (0x01, 0x03):
            return done(0x20 if kind == 0x06 else 0)
        try:
            skip = struct.unpack_from('<I', data)[0]  # ALL_HEADERS
            if kind == 0x01:
                sql, params = data[skip:].decode('utf-16-le'), {}
            else:
                i = skip + (4 if data[skip:skip + 2] == b'\xff\xff' else 2 + 2 * data[skip]) + 2
                values = rpc_params(data, i)
                sql, params = values[0][1], {n.lstrip('@'): v for n, v in values[2:]}
            if re.match(r'(?i)\s*exec\s+UP_GetRecordByPageOrder\b', sql):
                sql = page_by_order(params)
            with lock:
                return results(db.execute(tsql(sql), params))
        except (sqlite3.Error, ValueError, KeyError) as err:
            msg = str(err).encode('utf-16-le')
            body = struct.pack('<iBB', 50000, 1, 16) + u16(len(msg) // 2) + msg + bvarchar('signin') + b'\0' + struct.pack('<i', 1)
            return b'\xaa' + u16(len(body)) + body + done(0x02)


def datediff(unit, a, b):
    if a is None or b is None:
        return None
    return (datetime.date.fromisoformat(str(b)[:10]) - datetime.date.fromisoformat(str(a)[:10])).days


if __name__ == '__main__':
    db = sqlite3.connect(sys.argv[2], check_same_thread=False, isolation_level=None)
    db.create_function('getdate', 0, lambda: datetime.datetime.now().strftime('%Y-%m-%d %H:%M:%S'))
    db.create_function('DateDiff', 3, datediff)
    for name in sys.argv[3:]:
        with open(name, encoding='utf-8') as f:
            db.executescript(tsql(f.read()))
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    server = socketserver.ThreadingTCPServer(('127.0.0.1', int(sys.argv[1])), Handler)
    server.daemon_threads = True
    print('SQL Server stand-in on 127.0.0.1,%s' % sys.argv[1], flush=True)
    server.serve_forever()
