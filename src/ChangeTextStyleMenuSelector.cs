/*
 * Highlights the selected menu item by restyling its first Text child. It saves the item's color,
 * size, font and string first and restores them when another item is selected, so only one item is
 * restyled at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeTextStyleMenuSelector : BaseMenuSelector
{
    public Color _fontColor;
    public float _fontSizeModifer = 1.0f;
    public Font _font;
    public bool _capsLock;

    private Text _selectedText;
    private Color _previousColor;
    private int _previousFontSize;
    private Font _previousFont;
    private string _previousString;

    public override void SelectMenuAction(GameObject menuObject)
    {
        if (_selectedText != null)
        {
            _selectedText.color = _previousColor;
            _selectedText.fontSize = _previousFontSize;
            if (_selectedText.font != _previousFont)
            {
                _selectedText.font = _previousFont;
            }
            _selectedText.text = _previousString;
        }

        _selectedText = menuObject.GetComponentInChildren<Text>();
        _previousColor = _selectedText.color;
        _previousFontSize = _selectedText.fontSize;
        _previousFont = _selectedText.font;
        _previousString = _selectedText.text;

        if (_fontSizeModifer != 1.0f)
        {
            // Size is scaled and truncated: 30 with a modifier of 1.25 becomes 37.
            _selectedText.fontSize = (int)(_selectedText.fontSize * _fontSizeModifer);
        }

        _selectedText.color = _fontColor;
        if (_capsLock)
        {
            // The upper-cased copy replaces the text; the saved original string is put back on
            // deselection.
            _selectedText.text = _selectedText.text.ToUpperInvariant();
        }
        if (_font != null)
        {
            _selectedText.font = _font;
        }
    }
}
