#!/usr/bin/env python3
"""Writes the table files cfg.*.oc, in the bytes the loaders in src/cfg read, from tables.txt.

tables.txt: a line "[cfg.Name.oc]" starts a table; every other line is one row, its values in the
order the table's constructor pops them: 12 (int), 12L (long), 1.5f (float), true/false (bool),
12b (byte), "text" (string), [ a b c ] (a list: its count, then its items), { a b } (one item of
several values inside a list). '#' starts a comment. A line that begins with a space or a tab goes on
with the row above. A table with no rows is written empty.
Run: python3 StreamingAssets/res/cfg/tables.py
"""
import os, re, struct

here = os.path.dirname(os.path.abspath(__file__))

def encode(tokens):
	out = bytearray()
	i = 0
	while i < len(tokens):
		token = tokens[i]
		if token == "[":
			depth, j, count = 0, i + 1, 0
			while depth or tokens[j] != "]":
				if depth == 0:
					count += 1
				depth += {"[": 1, "{": 1, "]": -1, "}": -1}.get(tokens[j], 0)
				j += 1
			out += struct.pack(">i", count) + encode(tokens[i + 1:j])
			i = j
		elif token in ("{", "}"):
			pass
		elif token.startswith("\x00"):
			text = token[1:].encode("utf-8")
			out += struct.pack(">i", len(text)) + text
		elif token in ("true", "false"):
			out += bytes([token == "true"])
		elif token.endswith("L"):
			out += struct.pack(">q", int(token[:-1]))
		elif token.endswith("b"):
			out += struct.pack(">B", int(token[:-1]))
		elif token.endswith("f") or "." in token:
			out += struct.pack(">f", float(token.rstrip("f")))
		else:
			out += struct.pack(">i", int(token))
		i += 1
	return out

def split(line):
	tokens = []
	for text, comment, word in re.findall(r'"((?:[^"\\]|\\.)*)"|(#.*)|(\S+)', line):
		if comment:
			break
		tokens.append("\x00" + text.replace('\\"', '"') if word == "" else word)
	return tokens

tables = {}
name = None
with open(os.path.join(here, "tables.txt"), encoding="utf-8") as source:
	for line in source:
		header = re.match(r"\[(cfg\.\w+\.oc)\]\s*$", line)
		if header:
			name = header.group(1)
			tables[name] = []
		elif name and split(line):
			if line[0] in " \t" and tables[name]:
				tables[name][-1] += split(line)
			else:
				tables[name].append(split(line))
for name, rows in tables.items():
	with open(os.path.join(here, name), "wb") as table:
		for row in rows:
			table.write(encode(row))
