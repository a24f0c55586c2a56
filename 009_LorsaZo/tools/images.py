# Writes the blank placeholder image strips LorsaZo loads from its resources (transparent PNGs at the sizes the code asks).
import os, struct, zlib
ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'src')
# file (relative to src), image width, height, image count
IMAGES = [
    ('Images/Designer.png', 16, 16, 32), ('Images/DesignerPage.png', 16, 16, 32), ('Images/ScatterPage.png', 16, 16, 32),
    ('Images/TreeMapPage.png', 16, 16, 32), ('Images/MembersConditionalFilterUC.png', 16, 16, 32),
    ('Images/RowsColumnsDragableControl.png', 16, 16, 32), ('Images/MeasuresDragableControl.png', 16, 16, 32),
    ('Images/ScatterPagesPlayUC.png', 16, 16, 32), ('Images/MainUCBase.png', 16, 16, 32),
    ('Images/CalculatedMemberButtons.png', 16, 16, 32), ('Images/OlapVisualizationLayout.png', 16, 16, 32),
    ('Images/DimensionsMeasures.png', 12, 12, 32), ('Images/FormattingDataUC.png', 12, 12, 32),
    ('Images/DragableControl.png', 13, 13, 32), ('Images/SortingFilterDragableControl.png', 13, 13, 32),
    ('Images/ContextPaging.png', 5, 8, 8), ('Images/ReportPageNameForm.png', 121, 93, 4),
    ('Images/CalculationFormula.png', 64, 48, 8),
] + [('Windows/Forms/Scatter/ScatterSizeSkins/Black%s%s.png' % (s, k), 11, 11, 1)
     for s in ('MaxSlider', 'MinSlider', 'SingleSlider') for k in ('Normal', 'Hover', 'Pressed')]

def png(width, height):
    raw = b''.join(b'\x00' + b'\x00\x00\x00\x00' * width for _ in range(height))
    chunk = lambda t, d: struct.pack('>I', len(d)) + t + d + struct.pack('>I', zlib.crc32(t + d) & 0xffffffff)
    return b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', width, height, 8, 6, 0, 0, 0)) + chunk(b'IDAT', zlib.compress(raw, 9)) + chunk(b'IEND', b'')

for name, w, h, n in IMAGES:
    path = os.path.join(ROOT, name)
    os.makedirs(os.path.dirname(path), exist_ok=True)
    open(path, 'wb').write(png(w * n, h))
