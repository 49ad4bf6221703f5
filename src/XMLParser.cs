using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Reads an XML text into an XMLNode tree. The node returned stands for the document: each top
/// element is listed under its tag name. In every element node, a child element is listed under its
/// tag name (an XMLNodeList, in document order), an attribute is the string under "@" + its name,
/// the tag name is under "_name" and the text inside the element, trimmed, under "_text" (left out
/// when there is none). So "&lt;root&gt;&lt;server id="1"/&gt;&lt;/root&gt;" is read with the path
/// "root&gt;0&gt;server&gt;0&gt;@id".
/// The declaration, comments, processing instructions and the DOCTYPE are skipped; CDATA is text;
/// the five named entities and numeric character references are decoded. Badly formed text throws
/// FormatException.
/// </summary>
public class XMLParser
{
    public const string NAME_KEY = "_name";
    public const string TEXT_KEY = "_text";
    public const string ATTRIBUTE_PREFIX = "@";

    string mText;
    int mPos;

    /// <summary>
    /// One element still open, with the text gathered inside it so far.
    /// </summary>
    private sealed class OpenElement
    {
        public string name;
        public XMLNode node;
        public StringBuilder text = new StringBuilder();
    }

    public XMLNode Parse(string content)
    {
        mText = content ?? string.Empty;
        mPos = 0;

        XMLNode document = new XMLNode();
        Stack<OpenElement> open = new Stack<OpenElement>();
        OpenElement top = new OpenElement();
        top.name = null;
        top.node = document;
        open.Push(top);

        while (mPos < mText.Length)
        {
            if (mText[mPos] != '<')
            {
                int end = mText.IndexOf('<', mPos);
                if (end < 0)
                {
                    end = mText.Length;
                }
                open.Peek().text.Append(decode(mText.Substring(mPos, end - mPos)));
                mPos = end;
            }
            else if (startsWith("<?"))
            {
                skipPast("?>");
            }
            else if (startsWith("<!--"))
            {
                skipPast("-->");
            }
            else if (startsWith("<![CDATA["))
            {
                int start = mPos + "<![CDATA[".Length;
                skipPast("]]>");
                open.Peek().text.Append(mText, start, mPos - 3 - start);
            }
            else if (startsWith("<!"))
            {
                skipDeclaration();
            }
            else if (startsWith("</"))
            {
                mPos += 2;
                string name = readName();
                skipSpaces();
                expect('>');
                OpenElement closing = open.Peek();
                if (closing.name == null || closing.name != name)
                {
                    throw error("closing tag </" + name + "> does not match <" + closing.name + ">");
                }
                open.Pop();
                finish(closing);
            }
            else
            {
                mPos += 1;
                OpenElement element = new OpenElement();
                element.name = readName();
                element.node = new XMLNode();
                element.node[NAME_KEY] = element.name;
                addChild(open.Peek().node, element);

                bool selfClosed = readAttributes(element.node);
                if (selfClosed)
                {
                    finish(element);
                }
                else
                {
                    open.Push(element);
                }
            }
        }

        if (open.Count > 1)
        {
            throw error("element <" + open.Peek().name + "> is not closed");
        }
        return document;
    }

    private static void addChild(XMLNode parent, OpenElement element)
    {
        XMLNodeList list = parent[element.name] as XMLNodeList;
        if (list == null)
        {
            list = new XMLNodeList();
            parent[element.name] = list;
        }
        list.Push(element.node);
    }

    private static void finish(OpenElement element)
    {
        string text = element.text.ToString().Trim();
        if (text.Length > 0)
        {
            element.node[TEXT_KEY] = text;
        }
    }

    /// <summary>
    /// Reads the attributes up to the end of the start tag; true when the tag closes itself.
    /// </summary>
    private bool readAttributes(XMLNode node)
    {
        while (true)
        {
            skipSpaces();
            if (mPos >= mText.Length)
            {
                throw error("start tag is not closed");
            }
            if (startsWith("/>"))
            {
                mPos += 2;
                return true;
            }
            if (mText[mPos] == '>')
            {
                mPos += 1;
                return false;
            }

            string name = readName();
            skipSpaces();
            expect('=');
            skipSpaces();
            if (mPos >= mText.Length || (mText[mPos] != '"' && mText[mPos] != '\''))
            {
                throw error("value of attribute " + name + " is not quoted");
            }
            char quote = mText[mPos];
            int end = mText.IndexOf(quote, mPos + 1);
            if (end < 0)
            {
                throw error("value of attribute " + name + " is not closed");
            }
            node[ATTRIBUTE_PREFIX + name] = decode(mText.Substring(mPos + 1, end - mPos - 1));
            mPos = end + 1;
        }
    }

    private string readName()
    {
        int start = mPos;
        while (mPos < mText.Length)
        {
            char c = mText[mPos];
            if (char.IsWhiteSpace(c) || c == '/' || c == '>' || c == '=' || c == '<')
            {
                break;
            }
            mPos++;
        }
        if (mPos == start)
        {
            throw error("name expected");
        }
        return mText.Substring(start, mPos - start);
    }

    private void skipSpaces()
    {
        while (mPos < mText.Length && char.IsWhiteSpace(mText[mPos]))
        {
            mPos++;
        }
    }

    private void expect(char c)
    {
        if (mPos >= mText.Length || mText[mPos] != c)
        {
            throw error("'" + c + "' expected");
        }
        mPos++;
    }

    private bool startsWith(string s)
    {
        return string.CompareOrdinal(mText, mPos, s, 0, s.Length) == 0;
    }

    private void skipPast(string end)
    {
        int found = mText.IndexOf(end, mPos, StringComparison.Ordinal);
        if (found < 0)
        {
            throw error("'" + end + "' expected");
        }
        mPos = found + end.Length;
    }

    /// <summary>
    /// Skips a "&lt;!...&gt;" declaration such as a DOCTYPE, with any bracketed internal subset.
    /// </summary>
    private void skipDeclaration()
    {
        int depth = 0;
        for (int i = mPos + 2; i < mText.Length; i++)
        {
            char c = mText[i];
            if (c == '[')
            {
                depth++;
            }
            else if (c == ']')
            {
                depth--;
            }
            else if (c == '>' && depth <= 0)
            {
                mPos = i + 1;
                return;
            }
        }
        throw error("declaration is not closed");
    }

    private FormatException error(string message)
    {
        return new FormatException("[xml]" + message + " at " + mPos);
    }

    /// <summary>
    /// Null for a number that is no Unicode character, so the reference is kept as written.
    /// </summary>
    private static string fromCodePoint(int code)
    {
        if (code < 0 || code > 0x10FFFF || (code >= 0xD800 && code <= 0xDFFF))
        {
            return null;
        }
        return char.ConvertFromUtf32(code);
    }

    /// <summary>
    /// Decodes entity and character references; an unknown reference is kept as written.
    /// </summary>
    private static string decode(string s)
    {
        if (s.IndexOf('&') < 0)
        {
            return s;
        }
        StringBuilder sb = new StringBuilder(s.Length);
        int i = 0;
        while (i < s.Length)
        {
            char c = s[i];
            int semicolon = c == '&' ? s.IndexOf(';', i + 1) : -1;
            if (semicolon < 0)
            {
                sb.Append(c);
                i++;
                continue;
            }
            string entity = s.Substring(i + 1, semicolon - i - 1);
            string value = null;
            switch (entity)
            {
                case "lt": value = "<"; break;
                case "gt": value = ">"; break;
                case "amp": value = "&"; break;
                case "quot": value = "\""; break;
                case "apos": value = "'"; break;
                default:
                    int code;
                    if (entity.StartsWith("#x") || entity.StartsWith("#X"))
                    {
                        if (int.TryParse(entity.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                        {
                            value = fromCodePoint(code);
                        }
                    }
                    else if (entity.StartsWith("#"))
                    {
                        if (int.TryParse(entity.Substring(1), NumberStyles.None, CultureInfo.InvariantCulture, out code))
                        {
                            value = fromCodePoint(code);
                        }
                    }
                    break;
            }
            if (value == null)
            {
                sb.Append(c);
                i++;
            }
            else
            {
                sb.Append(value);
                i = semicolon + 1;
            }
        }
        return sb.ToString();
    }
}
