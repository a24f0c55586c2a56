# Writes src/Strings.resx: every key of Strings.cs (value in plain words read off the key, with {n} for the
# arguments the callers format in) and the button captions the action-panel configs name.
import re, glob, os, html
root = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'src')
strings = open(root + '/Strings.cs', encoding='utf-8').read()
keys = list(dict.fromkeys(re.findall(r'GetString\("([^"]+)"', strings)))
code = {}
for f in glob.glob(root + '/**/*.cs', recursive=True) + glob.glob(os.path.join(root, '..', '..', '006_BATDesktop', '**', '*.cs'), recursive=True):
    if f.endswith('/Strings.cs'): continue
    code[f] = open(f, encoding='utf-8', errors='ignore').read()

def split_args(s, i):
    """s[i] == '(' ; returns list of (start,end) of top-level args and end index"""
    depth = 0; args = []; start = i + 1; j = i; instr = False; q = ''
    while j < len(s):
        c = s[j]
        if instr:
            if c == '\\' and q == '"' and s[j-1] != '@': j += 2; continue
            if c == q: instr = False
        elif c in '"\'': instr = True; q = c
        elif c in '([{': depth += 1
        elif c in ')]}':
            depth -= 1
            if depth == 0: args.append((start, j)); return args, j
        elif c == ',' and depth == 1: args.append((start, j)); start = j + 1
        j += 1
    return args, j

def placeholders(key):
    best = 0
    pats = [re.escape('"%s"' % key), r'Strings\.' + re.escape(key) + r'\(\)']
    for f, s in code.items():
        for p in pats:
            for m in re.finditer(p, s):
                # search back for Format( within 400 chars
                back = s[max(0, m.start() - 400):m.start()]
                fm = [x for x in re.finditer(r'Format\s*\(', back)]
                for x in reversed(fm):
                    i = max(0, m.start() - 400) + x.end() - 1
                    args, end = split_args(s, i)
                    if end < m.end(): continue
                    idx = [k for k, (a, b) in enumerate(args) if a <= m.start() < b]
                    if not idx: continue
                    rest = args[idx[0] + 1:]
                    n = len(rest)
                    if n == 1:
                        t = s[rest[0][0]:rest[0][1]].strip()
                        if t.startswith('new object[]') or t.startswith('new Object[]') or t.startswith('new[]'):
                            b = t.find('{')
                            inner = t[b + 1:t.rfind('}')]
                            a2, _ = split_args('(' + inner + ')', 0)
                            n = len([1 for a, bb in a2 if ('(' + inner + ')')[a:bb].strip()])
                    best = max(best, n)
                    break
    return best

def words(key):
    parts = key.split('_')
    if parts[0] == 'Enum' and len(parts) >= 3:
        name = '_'.join(parts[2:])
        desc = name.endswith(' Description')
        name = name.replace(' Description', '')
        name = re.sub(r'^[a-z]+(?=[A-Z])', '', name)
        w = re.sub(r'(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])', ' ', name).strip()
        w = w[:1].upper() + w[1:].lower()
        return w + (' (description)' if desc else '')
    last = parts[-1]
    if last in ('Text', 'Caption', 'ToolTip', 'Hint', 'Title', 'Message') and len(parts) >= 2:
        last = parts[-2]
    last = re.sub(r'^(lbl|btn|chk|cb|rb|gb|grp|tp|tab|lnk|mi|bbi|bar|col|te|txt|ce|le|se|pnl|gc|xtp|lc|ck)(?=[A-Z])', '', last)
    w = re.sub(r'(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])', ' ', last).replace('_', ' ').strip()
    return (w[:1].upper() + w[1:].lower()) if w else key

out = ['<?xml version="1.0" encoding="utf-8"?>', '<root>',
 '  <resheader name="resmimetype"><value>text/microsoft-resx</value></resheader>',
 '  <resheader name="version"><value>2.0</value></resheader>',
 '  <resheader name="reader"><value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>',
 '  <resheader name="writer"><value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>']
special = {'ValidationEntry_Format': '{0} {1}: {2}', 'ValidationReport_Format': '{0}: {1}'}
for k in keys:
    v = special.get(k)
    if v is None:
        v = words(k)
        n = placeholders(k)
        if n: v += ' ' + ' '.join('{%d}' % i for i in range(n))
    out.append('  <data name="%s" xml:space="preserve"><value>%s</value></data>' % (html.escape(k, True), html.escape(v, False)))
buttons = set()
for f in glob.glob(root + '/**/Config/**/*.xml', recursive=True) + glob.glob(root + '/Config/**/*.xml', recursive=True):
    buttons |= set(re.findall(r'CaptionResourceID="(Common_Button_(\w+))"', open(f).read()))
for k, c in sorted(buttons):
    if k in keys: continue
    w = re.sub(r'(?<=[a-z0-9])(?=[A-Z])', ' ', c)
    out.append('  <data name="%s" xml:space="preserve"><value>%s</value></data>' % (k, w[:1].upper() + w[1:].lower()))
out.append('</root>')
open(root + '/Strings.resx', 'w', encoding='utf-8').write('\n'.join(out) + '\n')
print(len(keys))
