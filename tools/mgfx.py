#!/usr/bin/env python3
"""Packs a hand-written GLSL pixel shader into an MGFX effect for MonoGame's OpenGL platform,
inside the .xnb that its ContentManager loads (EffectReader), as Effect and Shader read it.

The effect holds one pixel shader, the float parameter parabconst, the float2 parameter
centerCoord, and one technique with one pass. Usage:
python3 tools/mgfx.py src/Content/metaballshader.glsl src/Content/metaballshader.xnb
"""
import struct, sys, zlib


def string(text):
    """A .NET BinaryWriter string: 7-bit encoded length, then UTF-8 bytes."""
    data = text.encode('utf-8')
    size, prefix = len(data), b''
    while size >= 0x80:
        prefix += bytes([size & 0x7F | 0x80])
        size >>= 7
    return prefix + bytes([size]) + data


def parameter(parameter_class, name, columns, values):
    """A Single parameter: class, type, name, semantic, no annotations, rows, columns, no
    elements or members, then its values."""
    return (struct.pack('<BB', parameter_class, 3) + string(name) + string('') +
            struct.pack('<iBBii', 0, 1, columns, 0, 0) + struct.pack('<%df' % len(values), *values))


def effect(glsl):
    code = glsl.encode('ascii')
    body = struct.pack('<i', 0)                                     # no constant buffers
    body += struct.pack('<i', 1)                                    # one shader:
    body += struct.pack('<?i', False, len(code)) + code             # a pixel shader
    body += struct.pack('<BBB', 0, 0, 0)                            # samplers, cbuffers, attributes
    body += struct.pack('<i', 2)
    body += parameter(0, 'parabconst', 1, [0.0])                    # Scalar
    body += parameter(1, 'centerCoord', 2, [0.0, 0.0])              # Vector
    body += struct.pack('<i', 1) + string('Technique1') + struct.pack('<i', 0)
    body += struct.pack('<i', 1) + string('Pass1') + struct.pack('<i', 0)
    body += struct.pack('<ii???', -1, 0, False, False, False)       # pixel shader 0, no states
    key = zlib.crc32(code) & 0x7FFFFFFF
    return b'MGFX' + struct.pack('<BBi', 10, 0, key) + body + b'MGFX'


def xnb(payload):
    reader = string('Microsoft.Xna.Framework.Content.EffectReader') + struct.pack('<i', 0)
    content = bytes([1]) + reader + bytes([0]) + bytes([1]) + struct.pack('<i', len(payload)) + payload
    return b'XNBd' + struct.pack('<BBI', 5, 0, 10 + len(content)) + content


def main():
    with open(sys.argv[1], encoding='ascii') as f:
        glsl = f.read()
    with open(sys.argv[2], 'wb') as f:
        f.write(xnb(effect(glsl)))


if __name__ == '__main__':
    main()
