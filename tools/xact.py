#!/usr/bin/env python3
"""Writes the game's XACT audio files: MyGameAudio.xgs (global settings), Wave Bank.xwb (an
in-memory wave bank) and Sound Bank.xsb (one simple cue for each wave), in the layout that
MonoGame's AudioEngine, WaveBank and SoundBank read.

The sounds are missing, so each wave is a blank placeholder: silence of the length that
cues.txt gives. Usage: python3 tools/xact.py [src/Content/Audio]
"""
import os, struct, sys

RATE = 11025            # mono 16-bit PCM
BANK_NAME = 'Wave Bank'
CATEGORY = 'Default'
VOLUME_0DB = 180        # XACT's volume byte for 0 dB


def read_cues(path):
    cues = []
    with open(path, encoding='utf-8') as f:
        for line in f:
            line = line.rstrip('\n')
            if line and not line.startswith('#'):
                name, seconds = line.split('\t')
                cues.append((name, float(seconds)))
    return cues


def settings():
    """One category, no variables, curves or DSP presets."""
    header_size = 77
    category = struct.pack('<BHHBHBB', 255, 0, 0, 0, 0, VOLUME_0DB, 0)
    names = CATEGORY.encode('ascii') + b'\0'
    categories_at = header_size
    names_at = categories_at + len(category)
    header = b'XGSF' + struct.pack('<HHHIIB', 46, 42, 0, 0, 0, 1)
    header += struct.pack('<7H', 1, 0, 0, 0, 0, 0, 0)
    header += struct.pack('<11I', categories_at, 0, 0, 0, 0, 0, names_at, 0, 0, 0, 0)
    assert len(header) == header_size
    return header + category + names


def wave_bank(cues):
    """Bank header, five segments (bank data, entry metadata, seek tables, entry names, waves)."""
    waves = [bytes(2 * int(RATE * seconds)) for _, seconds in cues]
    header_size = 4 + 4 + 4 + 5 * 8
    bank_data_size = 96
    metadata_at = header_size + bank_data_size
    metadata_size = 24 * len(waves)
    waves_at = metadata_at + metadata_size
    fmt = 0 | (1 << 2) | (RATE << 5) | (2 << 23) | (1 << 31)    # PCM, mono, 16-bit
    fmt = struct.unpack('<i', struct.pack('<I', fmt))[0]

    metadata = b''
    offset = 0
    for wave in waves:
        duration = len(wave) // 2
        metadata += struct.pack('<IiIIII', duration << 4, fmt, offset, len(wave), 0, 0)
        offset += len(wave)

    header = b'WBND' + struct.pack('<ii', 46, 44)
    header += struct.pack('<10i', header_size, bank_data_size, metadata_at, metadata_size,
                          0, 0, 0, 0, waves_at, offset)
    bank_data = struct.pack('<ii', 0, len(waves)) + BANK_NAME.encode('ascii').ljust(64, b'\0')
    bank_data += struct.pack('<iiiiQ', 24, 64, 4, 0, 0)
    assert len(bank_data) == bank_data_size
    return header + bank_data + metadata + b''.join(waves)


def sound_bank(cues):
    """Simple cues only: each names a simple sound that plays its wave once."""
    header_size = 74
    bank_names_at = header_size
    cues_at = bank_names_at + 64
    sounds_at = cues_at + 5 * len(cues)
    sound_size = 12
    names = b''.join(name.encode('ascii') + b'\0' for name, _ in cues)
    names_at = sounds_at + sound_size * len(cues)

    header = b'SDBK' + struct.pack('<HHHIIB', 46, 43, 0, 0, 0, 1)
    header += struct.pack('<HHHHBHHH', len(cues), 0, 0, len(cues), 1, len(cues), len(names), 0)
    header += struct.pack('<10I', cues_at, 0, names_at, 0, 0, 0, bank_names_at, 0, 0, 0)
    assert len(header) == header_size

    simple_cues = b''.join(struct.pack('<BI', 0, sounds_at + sound_size * i)
                           for i in range(len(cues)))
    sounds = b''.join(struct.pack('<BHBhBHHB', 0, 0, VOLUME_0DB, 0, 0, sound_size, i, 0)
                      for i in range(len(cues)))
    return header + BANK_NAME.encode('ascii').ljust(64, b'\0') + simple_cues + sounds + names


def main():
    folder = sys.argv[1] if len(sys.argv) > 1 else os.path.join('src', 'Content', 'Audio')
    cues = read_cues(os.path.join(folder, 'cues.txt'))
    for name, data in (('MyGameAudio.xgs', settings()), ('Wave Bank.xwb', wave_bank(cues)),
                       ('Sound Bank.xsb', sound_bank(cues))):
        with open(os.path.join(folder, name), 'wb') as f:
            f.write(data)


if __name__ == '__main__':
    main()
