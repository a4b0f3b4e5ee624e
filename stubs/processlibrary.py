#!/usr/bin/env python3
"""Replacement for the online process library that Process Security Manager looks names up in.

It serves on 127.0.0.1, at the port given as its only argument, the page that the program
POSTs "files=<name>" for. The entry of processlibrary.json (beside this file) whose file name
matches the name, case-insensitively, is rendered as label and value text nodes, the way the
program's parseHTML reads them; a name that the data lacks gets a page without those labels."""
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs

DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), 'processlibrary.json')

# (key in the data, label text as the program's constants spell it)
LABELS = [('file', 'Process File:'), ('name', 'Process Name:'), ('author', 'Author:'),
          ('part_of', 'Part of:'), ('risk', 'Secuirty Risk (0-5):'), ('spyware', 'Spyware:'),
          ('adware', 'Adware:'), ('virus', 'Virus:'), ('trojan', 'Trojan:')]


def load_entries():
    with open(DATA, encoding='utf-8') as f:
        return {entry['file'].lower(): entry for entry in json.load(f)}


def render(entries, name):
    entry = entries.get(name.strip().lower())
    if entry is None:
        return '<html><body><p>No process named %s is in the library.</p></body></html>' % name
    rows = ''.join('<tr><td>%s</td><td>%s</td></tr>\n' % (label, entry[key]) for key, label in LABELS)
    description = ''.join('<p>%s</p>\n' % node for node in entry['description'])
    return ('<html><body>\n<table>\n%s</table>\n'
            '<h2>Description</h2>\n%s<p>For More Info About %s</p>\n'
            '<h2>Recommendation</h2>\n<p>%s</p>\n'
            '<p>To get control of the processes on your computer, check each one.</p>\n'
            '</body></html>\n') % (rows, description, entry['file'], entry['recommendation'])


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers.get('Content-Length', 0))).decode('ascii', 'replace')
        name = parse_qs(body).get('files', [''])[0]
        page = render(load_entries(), name).encode('utf-8')
        self.send_response(200)
        self.send_header('Content-Type', 'text/html; charset=utf-8')
        self.send_header('Content-Length', str(len(page)))
        self.end_headers()
        self.wfile.write(page)


if __name__ == '__main__':
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
