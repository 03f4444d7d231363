# Part of the two admin-API stand-ins: serves their handler over HTTPS on 127.0.0.1 and writes the pid file.
import os, ssl
from http.server import ThreadingHTTPServer


def serve(handler, port, cert, key, pidfile):
    ThreadingHTTPServer.request_queue_size = 64
    server = ThreadingHTTPServer(("127.0.0.1", port), handler)
    ctx = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    ctx.load_cert_chain(cert, key)
    server.socket = ctx.wrap_socket(server.socket, server_side=True, do_handshake_on_connect=False)
    if pidfile:
        with open(pidfile, "w") as f:
            f.write(str(os.getpid()))
    server.serve_forever()
