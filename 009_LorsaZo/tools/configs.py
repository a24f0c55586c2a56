# Writes the action-panel configurations (Windows.Forms.*.Config.*.xml): per form the commands its button handler
# reads; FixedCommand where the code compares FixedCommand.X, else a custom command.
import re, glob, os, html
root = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'src')
files = {f: open(f, encoding='utf-8', errors='ignore').read() for f in glob.glob(root + '/**/*.cs', recursive=True)}
def cls_text(name):
    return ''.join(t for g, t in files.items() if os.path.basename(g).split('.')[0] == name)
# config -> (class, [commands], [accept, cancel])
T = [
 ('Windows.Forms.CalculatedMembers.Config.CalculatedMemberButtons.xml', 'CalculatedMeasureForm', ['Back','Next','Cancel']),
 ('Windows.Forms.CalculatedMembers.Config.CalculatedMemberButtonsNew.xml', 'SetMemberSelectorForm', ['Back','Next','Save','Cancel']),
 ('Windows.Forms.CalculatedMembers.Config.CalculatedMemberButtonsEdit.xml', 'SetMemberSelectorForm', ['Back','Next','Save','Cancel']),
 ('Windows.Forms.CalculatedMembers.Config.CalculatedMembersForm.xml', 'CalculatedMembersForm', ['Save','Cancel']),
 ('Windows.Forms.Config.MemberSelectorForm.xml', 'MemberSelectorForm', ['Save','Cancel']),
 ('Windows.Forms.Config.SettingsForm.xml', 'SettingsForm', ['Save','Cancel']),
 ('Windows.Forms.Formatting.Config.FormattingForm.xml', 'FormattingForm', ['Save','Cancel']),
 ('Windows.Forms.Highlight.Config.GradientKindButtons.xml', 'GradientKindForm', ['Save','Cancel']),
 ('Windows.Forms.Highlight.Config.GradientKindButtonsViewMode.xml', 'GradientKindForm', ['Cancel']),
 ('Windows.Forms.Highlight.Config.HighlightKindButtons.xml', 'HighlightKindForm', ['Save','Cancel']),
 ('Windows.Forms.Highlight.Config.HighlightKindButtonsViewMode.xml', 'HighlightKindForm', ['Cancel']),
 ('Windows.Forms.Highlight.Config.HighlightRulesFormButtons.xml', 'HighlightRulesForm', ['Save','Cancel']),
 ('Windows.Forms.Highlight.Config.HighlightRulesFormButtonsViewMode.xml', 'HighlightRulesForm', ['Cancel']),
 ('Windows.Forms.Highlight.Config.HighlightRulesFormNavigator.xml', 'HighlightRulesForm', ['Add','Edit','Copy','Remove','First','Prev','Next','Last']),
 ('Windows.Forms.Printing.Config.PrintForm.xml', 'PrintForm', ['Setup','Preview','Print','Cancel']),
 ('Windows.Forms.ReportDesigner.Config.DesignerPage.xml', 'DesignerPage', ['Highlight']),
 ('Windows.Forms.ReportDesigner.Config.DesignerPagePrintChooseForm.xml', 'DesignerPagePrintChooseForm', ['Ok','Close']),
 ('Windows.Forms.ReportDesigner.Config.DrillthroughForm.xml', 'DrillthroughForm', ['ExportExcel','ExportExcel2007','ExportODS','Close']),
 ('Windows.Forms.ReportDesigner.Config.ExportForm.xml', 'ExportForm', ['Ok','Cancel']),
 ('Windows.Forms.ReportDesigner.Config.InitParamsGetForm.xml', 'InitParamsGetForm', ['ClearAll','OK','Cancel']),
 ('Windows.Forms.ReportDesigner.Config.InitParamsSetForm.xml', 'InitParamsSetForm', ['ClearAll','Yes','Cancel']),
 ('Windows.Forms.ReportDesigner.Config.PageDescriptionForm.xml', 'PageDescriptionForm', ['CopyToClipboard','Close']),
 ('Windows.Forms.ReportDesigner.Config.ReportPageNameFormButtons.xml', 'ReportPageNameForm', ['Save','Cancel']),
 ('Windows.Forms.ReportDesigner.Config.ShowMDXForm.xml', 'ShowMDXForm', ['CopyToClipboard','Close']),
 ('Windows.Forms.SortFilter.Config.FilterForm.xml', 'FilterForm', ['Save','Cancel']),
 ('Windows.Forms.SortFilter.Config.OverrideContextForm.xml', 'OverrideContextForm', ['Save','Cancel']),
 ('Windows.Forms.SortFilter.Config.OverrideContextUC.xml', 'OverrideContextUC', ['New']),
 ('Windows.Forms.SortFilter.Config.SortForm.xml', 'SortForm', ['Save','Cancel']),
 ('Config.ProxyLoginForm.ProxyLoginFormButtons.xml', 'ProxyLoginForm', ['MoreOptions','Control','No']),
 ('Config.ScheduleEditForm.ScheduleEditFormButtons.xml', 'ScheduleEditForm', ['Save','Cancel']),
]
accept = {'Save','Ok','OK','Yes','Control'}
cancel = {'Cancel','Close','No'}
keys = set()
for cfg, cls, cmds in T:
    t = cls_text(cls)
    parts = cfg[:-4].split('.')
    path = os.path.join(root, *parts[:-1], parts[-1] + '.xml')
    os.makedirs(os.path.dirname(path), exist_ok=True)
    acts = []; btns = []
    for c in cmds:
        kind = 'FixedCommand' if re.search(r'FixedCommand\.' + c + r'\b', t) or (c in ('Save', 'Cancel') and not re.search('"%s"' % c, t)) else 'CustomCommand'
        key = 'Common_Button_' + c
        keys.add((key, c))
        acts.append('    <Action Command="%s" Kind="%s" CaptionResourceID="%s" />' % (c, kind, key))
        bk = ' Kind="Accept"' if c in accept else (' Kind="Cancel"' if c in cancel else '')
        btns.append('    <Button ActionCommand="%s"%s />' % (c, bk))
    xml = ['<?xml version="1.0" encoding="utf-8"?>', '<!-- Buttons of %s: %s. -->' % (cls, ', '.join(cmds)), '<Configuration>', '  <Actions>'] + acts + ['  </Actions>', '  <PanelButtons Align="Right" FlowDirection="LeftToRight">'] + btns + ['  </PanelButtons>', '</Configuration>']
    open(path, 'w').write('\n'.join(xml) + '\n')
