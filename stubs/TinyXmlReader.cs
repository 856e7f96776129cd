// Stand-in for the third-party TinyXmlReader (outside code): a small replacement on System.Xml. Read() steps
// to the next opening or closing tag; an opening tag's content is its own text. Text that is not XML reads
// as nothing.
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

public class TinyXmlReader
{
	public bool isOpeningTag;
	public string tagName;
	public string content;
	private List<XElement> m_tags = new List<XElement>();
	private List<bool> m_opening = new List<bool>();
	private int m_next;

	public TinyXmlReader(string _text)
	{
		try
		{
			Walk(XDocument.Parse(_text).Root);
		}
		catch (XmlException)
		{
		}
	}

	void Walk(XElement _element)
	{
		m_tags.Add(_element);
		m_opening.Add(true);
		foreach (XElement child in _element.Elements())
			Walk(child);
		m_tags.Add(_element);
		m_opening.Add(false);
	}

	public bool Read()
	{
		if (m_next >= m_tags.Count)
			return false;
		isOpeningTag = m_opening[m_next];
		tagName = m_tags[m_next].Name.LocalName;
		content = string.Concat(m_tags[m_next].Nodes().OfType<XText>().Select(t => t.Value)).Trim();
		m_next++;
		return true;
	}

	// False once the parent's closing tag is read.
	public bool Read(string _parentTag)
	{
		return Read() && !(!isOpeningTag && tagName == _parentTag);
	}
}
