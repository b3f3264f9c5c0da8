/*
 * Minimal forward-only tag reader over a TextAsset's text. Setting file resets the position, and
 * each call to Read steps to the next '<'. Each call updates the shared tagName and isOpeningTag.
 * For opening tags it also sets content to the trimmed text before the next '<'. All state is
 * static, so only one document can be read at a time.
 */
using UnityEngine;
 
public class xml_parser
{ 
    private static string _xmlString = string.Empty;
    /// <summary>
    /// Read position: -1 once reading has ended, otherwise the index of the last '&gt;' consumed.
    /// </summary>
    private static int _idx = 0;
 
    private static string _tagName = string.Empty;
    private static string _content = string.Empty;
 
    private static bool _isOpeningTag = false;
 
    public static string content { get { return _content; } }
    public static bool isOpeningTag { get { return _isOpeningTag; } }
    public static string tagName { get { return _tagName; } }
    public static string currentTag { get { return _isOpeningTag ? _tagName : string.Empty; } }
    /// <summary>
    /// Setting a file starts reading it from its beginning.
    /// </summary>
    public static TextAsset file { set { _xmlString = value.text; _idx = 0; } }
 
    /// <summary>
    /// Scans forward from _i for the character, returning -1 if it does not occur.
    /// </summary>
    private static int IndexOf(char _c, int _i)
    {
        for(int i = _i; i < _xmlString.Length; i++)
            if(_xmlString[i] == _c)
                return i;
 
        return -1;
    }
 
    public static bool Read()
    {
        // search next element
        if(_idx > -1)
            _idx = _xmlString.IndexOf("<", _idx);
 
        // no more elements
        if(_idx == -1)
            return false;
 
        _idx++;
 
        // The tag name ends at the first space or at '>', whichever comes first. For example,
        // "<item id=1>" and "<item>" both give "item".
        int firstSpace  = IndexOf(' ', _idx);
        int endSymbol = IndexOf('>', _idx);
 
        if(firstSpace == -1 || endSymbol < firstSpace)
            firstSpace = endSymbol;
 
        // no more '>' character
        if(endSymbol == -1)
            return false;
 
        _tagName = _xmlString.Substring(_idx, firstSpace - _idx);
        _idx = endSymbol;
 
        // Closing tags lose their slash, so "</item>" yields tagName "item" with isOpeningTag
        // false, and content keeps its previous value.
        if(_tagName.StartsWith("/"))
        {
            _isOpeningTag = false;
            _tagName = _tagName.Remove(0, 1);
        }
 
        else
            _isOpeningTag = true;
 
        // Content is the text between '>' and the next '<', trimmed; "<a> hi </a>" gives "hi". An
        // element with child tags gets only the text before its first child.
        if(_isOpeningTag)
        {
            int contentEndIdx = _xmlString.IndexOf("<", _idx);
 
            // If no '<' follows an opening tag, Read returns false even though the tag name was
            // already parsed.
            if(contentEndIdx == -1)
                return false;
 
            _content = _xmlString.Substring(_idx + 1, contentEndIdx - _idx - 1);
            _content = _content.Trim();
        }	

        return true;       
    }
 
    // Reading till a particular ending tag
    //  This method will read everything till finding the ending tag
    public static bool Read(string endingTag)
    {
        bool ret = Read();
 
        // Returns false on reaching the closing tag with this name, which ends a loop there. It
        // also returns false wherever Read itself does.
        if(_tagName == endingTag && !_isOpeningTag)
            ret = false;
 
        return ret;
    }       
}
