/*
 * Reads XML markup into in-memory entity objects and writes them back. Each entity reads its data
 * in a Parse method, which takes an XmlNode's attributes and matches child names
 * case-insensitively against decoded names. Each entity writes its data in a ToXml override, which
 * builds a new element in an XmlDocument the caller supplies, and some of these overrides change
 * names or content by the version argument. BcfMarkUp ties the pieces together: its Parse sends
 * each top-level child to MarkUpHeader, the Topic, BcfViewpoint or BcfComment, and its ToXml
 * attaches its root element to the document before adding the children's elements. The WriteXml
 * methods wrap ToXml in a fresh XmlDocument and stream it to an XmlWriter, and SnapShot writes a
 * bitmap into a zip archive as PNG.
 */
namespace ZenviNia.BCF;

/// <summary>
/// Holds one id attribute and one text child; both default to empty strings, so ToXml can leave
/// them out when nothing was parsed or set.
/// </summary>
internal class Comment : ZenviNia.BCF.BcfEntity
{
	internal Comment()
	{
	}

	internal static Comment Parse(System.Xml.XmlNode n)
	{
        Comment c = new Comment();
        // The attribute indexer returns null when the attribute is missing, so this check keeps
        // Guid at its empty default instead of throwing on Value.
        if (n.Attributes[StringTable.DecodeString(10968)] != null)
            c.Guid = n.Attributes[StringTable.DecodeString(10968)].Value;
		// Child names match without regard to case; if several children match, the last one's
		// InnerText wins, since each match overwrites Text.
		foreach (System.Xml.XmlNode nc in n.ChildNodes)
		{
			if (string.Compare(nc.Name, StringTable.DecodeString(10790), true) == 0)
				c.Text = nc.InnerText;
		}
		return c;
    }

	/// <summary>
	/// An empty Guid or Text is left out, so a Comment with neither becomes a bare element with no
	/// attribute and no children.
	/// </summary>
	internal override System.Xml.XmlElement ToXml(System.Xml.XmlDocument doc, double version)
	{
		System.Xml.XmlElement n = doc.CreateElement(CommentElementName);
		if (!string.IsNullOrEmpty(Guid))
			n.SetAttribute(StringTable.DecodeString(10807), Guid);
		if (!string.IsNullOrEmpty(Text))
		{
			System.Xml.XmlElement ee = doc.CreateElement(StringTable.DecodeString(10760));
			ee.InnerText = Text;
			n.AppendChild(ee);
		}
		return n;
	}

	public override string getKW { get { return CommentElementName; } }
	internal string Guid = "";
	internal string Text = "";
	internal static string CommentElementName = StringTable.DecodeString(10765);
}

/// <summary>
/// Holds seven string lists, each filled from one container element whose children each add their
/// InnerText; within a list, order follows document order.
/// </summary>
internal class TopicDetails : ZenviNia.BCF.BcfEntity
{
	public override string getKW { get { return TopicElementName; } }
	internal System.Collections.Generic.List<string> Labels = new System.Collections.Generic.List<string>();
	internal System.Collections.Generic.List<string> ReferenceLinks = new System.Collections.Generic.List<string>();
	internal System.Collections.Generic.List<string> RelatedTopics = new System.Collections.Generic.List<string>();
	internal System.Collections.Generic.List<string> Tags = new System.Collections.Generic.List<string>();
	internal System.Collections.Generic.List<string> Contributors = new System.Collections.Generic.List<string>();
	internal System.Collections.Generic.List<string> Assignees = new System.Collections.Generic.List<string>();
	internal System.Collections.Generic.List<string> OtherValues = new System.Collections.Generic.List<string>();
	internal TopicDetails() { }
	internal static TopicDetails Parse(System.Xml.XmlNode n)
	{
		TopicDetails b = new TopicDetails();
		// The checks are separate ifs rather than an else-if chain, so each child is compared
		// against all seven names; a container that appears twice appends to the same list, e.g.
		// two matching containers with 2 and 3 children give a list of 5.
		foreach (System.Xml.XmlNode nc in n.ChildNodes)
		{
			if (string.Compare(nc.Name, StringTable.DecodeString(10773), true) == 0)
			{
				// Every child node counts, whatever its name, and only its InnerText is kept, so
				// markup nested inside it is flattened to text.
				foreach (System.Xml.XmlNode nn in nc.ChildNodes)
					b.Labels.Add(nn.InnerText);
			}
			if (string.Compare(nc.Name, StringTable.DecodeString(10848), true) == 0)
			{
				foreach (System.Xml.XmlNode nn in nc.ChildNodes)
					b.ReferenceLinks.Add(nn.InnerText);
			}
			if (string.Compare(nc.Name, StringTable.DecodeString(10866), true) == 0)
			{
				foreach (System.Xml.XmlNode nn in nc.ChildNodes)
					b.RelatedTopics.Add(nn.InnerText);
			}
			if (string.Compare(nc.Name, StringTable.DecodeString(10873), true) == 0)
			{
				foreach (System.Xml.XmlNode nn in nc.ChildNodes)
					b.Tags.Add(nn.InnerText);
			}
			if (string.Compare(nc.Name, StringTable.DecodeString(10821), true) == 0)
			{
				foreach (System.Xml.XmlNode nn in nc.ChildNodes)
					b.Contributors.Add(nn.InnerText);
			}
			if (string.Compare(nc.Name, StringTable.DecodeString(10831), true) == 0)
			{
				foreach (System.Xml.XmlNode nn in nc.ChildNodes)
					b.Assignees.Add(nn.InnerText);
			}
			if (string.Compare(nc.Name, StringTable.DecodeString(11252), true) == 0)
			{
				foreach (System.Xml.XmlNode nn in nc.ChildNodes)
					b.OtherValues.Add(nn.InnerText);
			}
		}
		return b;
    }

	/// <summary>
	/// Each list goes into its own container, with one child element per string. Every container is
	/// appended even when its list is empty, so an empty TopicDetails still yields seven empty
	/// containers in this fixed order.
	/// </summary>
	internal override System.Xml.XmlElement ToXml(System.Xml.XmlDocument d, double version)
	{
		System.Xml.XmlElement p = d.CreateElement(TopicElementName);
		System.Xml.XmlElement topicfolders = d.CreateElement(StringTable.DecodeString(11026));
		System.Xml.XmlElement topictype = d.CreateElement(StringTable.DecodeString(11079));
		foreach (string s in Labels)
		{
			System.Xml.XmlElement s1 = d.CreateElement(StringTable.DecodeString(11033));
			topicfolders.AppendChild(s1);
			s1.InnerText = s;
		}
		p.AppendChild(topicfolders);
        // topicstatus is created here but filled from RelatedTopics further down; Labels,
        // ReferenceLinks and RelatedTopics go into topicfolders, topictype and topicstatus in that
        // order.
        System.Xml.XmlElement topicstatus = d.CreateElement(StringTable.DecodeString(52373));
		foreach (string s in ReferenceLinks)
		{
			System.Xml.XmlElement s1 = d.CreateElement(StringTable.DecodeString(9469));
			topictype.AppendChild(s1);
			s1.InnerText = s;
		}
		p.AppendChild(topictype);
        foreach (string s in RelatedTopics)
		{
			System.Xml.XmlElement s1 = d.CreateElement(StringTable.DecodeString(52465));
			topicstatus.AppendChild(s1);
			s1.InnerText = s;
		}
		p.AppendChild(topicstatus);
        System.Xml.XmlElement headers = d.CreateElement(StringTable.DecodeString(37741));
		foreach (string s in Tags)
		{
			System.Xml.XmlElement h1 = d.CreateElement(StringTable.DecodeString(35821));
			headers.AppendChild(h1);
			h1.InnerText = s;
		}
		p.AppendChild(headers);
        System.Xml.XmlElement refs = d.CreateElement(StringTable.DecodeString(35636));
		foreach (string s in Contributors)
		{
			System.Xml.XmlElement s1 = d.CreateElement(StringTable.DecodeString(35646));
			refs.AppendChild(s1);
			s1.InnerText = s;
		}
		p.AppendChild(refs);
        System.Xml.XmlElement viewpts = d.CreateElement(StringTable.DecodeString(35587));
		foreach (string s in Assignees)
		{
			System.Xml.XmlElement s1 = d.CreateElement(StringTable.DecodeString(35596));
			viewpts.AppendChild(s1);
			s1.InnerText = s;
		}
		p.AppendChild(viewpts);
		System.Xml.XmlElement comms = d.CreateElement(StringTable.DecodeString(35608));
		// comms is attached before its children are added; because it is the same object, those
		// children still appear under it in the output.
		p.AppendChild(comms);
		foreach (string s in OtherValues)
		{
			System.Xml.XmlElement s1 = d.CreateElement(StringTable.DecodeString(35695));
			comms.AppendChild(s1);
			s1.InnerText = s;
		}
		return p;
    }

	/// <summary>
	/// Builds a throwaway XmlDocument so the element has an owner document, makes the element its
	/// document element and writes it to sw; nothing here adds an XML declaration, and sw is
	/// neither flushed nor closed.
	/// </summary>
	internal void WriteXml(System.Xml.XmlWriter sw, double version)
	{
		System.Xml.XmlDocument d = new System.Xml.XmlDocument();
		d.AppendChild(ToXml(d, version));
		d.WriteTo(sw);
	}

    internal static string TopicElementName = StringTable.DecodeString(34020);
}

/// <summary>
/// Root of one markup document: an optional viewpoint header, the topic whose Comments list holds
/// the comment entries, and a list of BcfComment entries that is read on input but written only
/// below version 3.
/// </summary>
internal class BcfMarkUp : ZenviNia.BCF.BcfEntity
{
	internal MarkUpHeader ViewpointCollection;
	internal BcfTopic Topic;
	[System.Obsolete("DELETED BCF3.0", false)]
	internal System.Collections.Generic.List<BcfComment> ObsoleteTopics = new System.Collections.Generic.List<BcfComment>();
	internal BcfMarkUp()
	{ }
	internal BcfMarkUp(BcfTopic hdr)
	{
		Topic = hdr;
	}
	/// <summary>
	/// Topic must be set before this runs, through the BcfMarkUp(BcfTopic) constructor. Topic is parsed
	/// into, and comment nodes are added to Topic.Comments, and the default constructor leaves
	/// Topic null.
	/// </summary>
	internal void Parse(System.Xml.XmlDocument doc)
	{
		// Only direct children of the document element are visited, and a document with no root
		// element throws here. A second header node replaces the first, because
		// ViewpointCollection is reassigned on each match.
		foreach (System.Xml.XmlNode n in doc.DocumentElement.ChildNodes)
		{
			if (string.Compare(n.Name, StringTable.DecodeString(33986), true) == 0)
				ViewpointCollection = MarkUpHeader.Parse(n);
			else if (string.Compare(n.Name, StringTable.DecodeString(34013), true) == 0)
				Topic.Parse(n);
			else if (string.Compare(n.Name, StringTable.DecodeString(33831), true) == 0)
			{
				// Nodes under this name are parsed as BcfViewpoint, not Comment, and stored on the
				// topic so that ToXml can write them back out from Topic.Comments.
				BcfViewpoint nr = new BcfViewpoint();
				nr.Parse(n);
				Topic.Comments.Add(nr);
			}
			else if (string.Compare(n.Name, BcfComment.TopicInfoElementName, true) == 0)
				ObsoleteTopics.Add(BcfComment.Parse(n));
		}
	}

	/// <summary>
	/// The root is appended to doc at once, so doc must not already have a document element, and
	/// ToXml can run only once per document. Topic must be set; ViewpointCollection may be null and
	/// is then left out.
	/// </summary>
	internal override System.Xml.XmlElement ToXml(System.Xml.XmlDocument doc, double version)
	{
		System.Xml.XmlElement n = doc.CreateElement(StringTable.DecodeString(33816));
		doc.AppendChild(n);
		if (ViewpointCollection != null)
			n.AppendChild(ViewpointCollection.ToXml(doc, version));
		n.AppendChild(Topic.ToXml(doc, version));
		// Below version 3, the obsolete entries and then the topic's comments are written as
		// siblings after the topic; from version 3 on, this method writes neither.
		if (version < 3)
		{
			foreach (BcfComment x in ObsoleteTopics)
				n.AppendChild(x.ToXml(doc, version));
			foreach (BcfViewpoint sr in Topic.Comments)
				n.AppendChild(sr.ToXml(doc, version));
        }
        string s = StringTable.DecodeString(33842);
		// The attribute is created from a prefix, a local name and a namespace URI, gets its value
		// through InnerText, and is attached last, after all the children.
		System.Xml.XmlAttribute a = doc.CreateAttribute(StringTable.DecodeString(33891), StringTable.DecodeString(33895), s);
		a.InnerText = StringTable.DecodeString(33917);
		n.SetAttributeNode(a);
		return n;
	}

    internal void WriteXml(System.Xml.XmlWriter sw, double version)
	{
		System.Xml.XmlDocument d = new System.Xml.XmlDocument();
		System.Xml.XmlElement e = ToXml(d, version);
		// ToXml has already attached the element to d, so this branch is skipped for markup
		// output. The check stops a second document element from being added, which would throw.
		if (e.ParentNode == null)
			d.AppendChild(e);
		d.WriteTo(sw);
	}
}

/// <summary>
/// Wraps an ordered list of Viewpoint entries under one container element.
/// </summary>
internal class MarkUpHeader : ZenviNia.BCF.BcfEntity
{
	public override string getKW { get { return ViewpointListElementName; } }
	internal System.Collections.Generic.List<Viewpoint> Viewpoints = new System.Collections.Generic.List<Viewpoint>();
	internal MarkUpHeader()
	{
	}
	/// <summary>
	/// AddRange copies the items of fs when the object is built, so items added to fs later do not
	/// reach Viewpoints; a null fs throws.
	/// </summary>
	internal MarkUpHeader(System.Collections.Generic.IEnumerable<Viewpoint> fs)
	{
		Viewpoints.AddRange(fs);
	}

	internal static MarkUpHeader Parse(System.Xml.XmlNode n)
	{
		MarkUpHeader h = new MarkUpHeader();
		// Children with any other name are skipped, so text or foreign elements between viewpoints
		// are ignored, and matching ones keep their order.
		foreach (System.Xml.XmlNode nn in n.ChildNodes)
		{
			if (string.Compare(nn.Name, Viewpoint.ViewpointElementName, true) != 0)
				continue;
			h.Viewpoints.Add(Viewpoint.Parse(nn));
		}
		return h;
	}

	internal override System.Xml.XmlElement ToXml(System.Xml.XmlDocument doc, double version)
	{
		System.Xml.XmlElement n = doc.CreateElement(ViewpointListElementName);
		foreach (Viewpoint fs in Viewpoints)
			n.AppendChild(fs.ToXml(doc, version));
		return n;
	}
	internal static string ViewpointListElementName = StringTable.DecodeString(33864);
}

internal class BcfComment : ZenviNia.BCF.BcfEntity
{
	public override string getKW { get { return TopicInfoElementName; } }
	internal System.Guid Guid = System.Guid.Empty;
	internal System.Guid ReferenceGuid = System.Guid.Empty;
	/// <summary>
	/// CreationDate defaults to the moment the object is built, so a parsed entry without a
	/// creation-date child keeps the time of parsing. ModifiedDate's MinValue marks it as not set
	/// and stops ToXml from writing it.
	/// </summary>
	internal System.DateTime CreationDate = System.DateTime.Now;
	internal System.DateTime ModifiedDate = System.DateTime.MinValue;
	internal string Author = "";
	internal string Title = "";
	internal string Description = "";
	internal BcfComment() { }
	/// <summary>
	/// Stores flNm as Author and rfPth as Title; ReferenceGuid, ModifiedDate and Description keep
	/// their defaults.
	/// </summary>
	internal BcfComment(System.Guid id, string flNm, System.DateTime dt, string rfPth)
	{
		Guid = id;
		Author = flNm;
		CreationDate = dt;
		Title = rfPth;
    }

	internal static BcfComment Parse(System.Xml.XmlNode n)
	{
		BcfComment h = new BcfComment();
		System.Xml.XmlAttribute a = n.Attributes[StringTable.DecodeString(33875)];
		// Guid.Parse throws FormatException on a malformed value, so a bad id attribute ends the
		// whole parse; the reference id below uses TryParse instead.
		if (a != null)
			h.Guid = System.Guid.Parse(n.Attributes[StringTable.DecodeString(33875)].Value);
		foreach (System.Xml.XmlNode nn in n.ChildNodes)
		{
			// DateTime.Parse reads with the current culture and throws on text it cannot read;
			// both date children behave this way.
			if (string.Compare(nn.Name, StringTable.DecodeString(33876), true) == 0)
				h.CreationDate = System.DateTime.Parse(nn.InnerText);
			else if (string.Compare(nn.Name, StringTable.DecodeString(33881), true) == 0)
				h.Title = nn.InnerText;
			else if (string.Compare(nn.Name, StringTable.DecodeString(34208), true) == 0)
				h.Author = nn.InnerText;
			else if (string.Compare(nn.Name, StringTable.DecodeString(34216), true) == 0)
			{
				// If the reference attribute fails to parse, TryParse sets ReferenceGuid to
				// Guid.Empty, which ToXml treats as absent, and no reference element is written.
				System.Xml.XmlAttribute c = nn.Attributes[StringTable.DecodeString(33875)];
				if (c != null)
					System.Guid.TryParse(c.Value, out h.ReferenceGuid);
			}
			else if (string.Compare(nn.Name, StringTable.DecodeString(34230), true) == 0)
				h.ModifiedDate = System.DateTime.Parse(nn.InnerText);
			else if (string.Compare(nn.Name, StringTable.DecodeString(34179), true) == 0)
				h.Description = nn.InnerText;
		}
		return h;
	}

	/// <summary>
	/// The id, creation date, title and author are always written, even when empty; the reference,
	/// modified date and description are written only when set.
	/// </summary>
	internal override System.Xml.XmlElement ToXml(System.Xml.XmlDocument doc, double version)
	{
		System.Xml.XmlElement n = doc.CreateElement(TopicInfoElementName);
		n.SetAttribute(StringTable.DecodeString(34194), Guid.ToString(StringTable.DecodeString(34199)));
		System.Xml.XmlElement ee = doc.CreateElement(StringTable.DecodeString(34197));
		// Dates are converted to UTC before formatting, and a value whose Kind is Unspecified is
		// treated as local time by ToUniversalTime; a fixed suffix is then appended to the
		// formatted text.
		ee.InnerText = ZenviNia.Ifc.IfcDateTime.FormatSTEP(CreationDate.ToUniversalTime()) + StringTable.DecodeString(34206);
		n.AppendChild(ee);
		ee = doc.CreateElement(StringTable.DecodeString(34204));
		ee.InnerText = Title;
		n.AppendChild(ee);
		ee = doc.CreateElement(StringTable.DecodeString(34279));
		ee.InnerText = Author;
		n.AppendChild(ee);
		if (ReferenceGuid != System.Guid.Empty)
		{
			System.Xml.XmlElement e = doc.CreateElement(StringTable.DecodeString(34287));
			n.AppendChild(e);
			e.SetAttribute(StringTable.DecodeString(34194), ReferenceGuid.ToString(StringTable.DecodeString(34199)));
		}
		if (ModifiedDate > System.DateTime.MinValue)
		{
			ee = doc.CreateElement(StringTable.DecodeString(34293));
			ee.InnerText = ZenviNia.Ifc.IfcDateTime.FormatSTEP(ModifiedDate.ToUniversalTime()) + StringTable.DecodeString(34206);
			n.AppendChild(ee);
		}
		if (!string.IsNullOrEmpty(Description))
		{
			System.Xml.XmlElement e = doc.CreateElement(StringTable.DecodeString(34246));
			e.InnerText = Description;
			n.AppendChild(e);
		}
		return n;
	}

	internal static string TopicInfoElementName = StringTable.DecodeString(34257);
}

internal class Viewpoint : ZenviNia.BCF.BcfEntity
{
	public override string getKW { get { return ViewpointElementName; } }
	internal string Guid = "";
	internal string Index = "";
	internal string Name = "";
	internal string Comment = "";
	internal bool IsVisible = true;
	internal System.DateTime Date = System.DateTime.MinValue;
	internal Viewpoint() { }
	/// <summary>
	/// Stores flNm as Guid and flRfNm as Name, leaving Index and Comment empty and IsVisible true.
	/// </summary>
	internal Viewpoint(string flNm, string flRfNm, System.DateTime dt)
	{
		Guid = flNm;
		Name = flRfNm;
		Date = dt;
	}

	internal static Viewpoint Parse(System.Xml.XmlNode n)
	{
		Viewpoint h = new Viewpoint();
		System.Xml.XmlAttribute at = n.Attributes[StringTable.DecodeString(34265)];
		if (at != null)
			h.Guid = at.Value;
		at = n.Attributes[StringTable.DecodeString(34084)];
		if (at != null)
			h.Index = at.Value;
		at = n.Attributes[StringTable.DecodeString(34051)];
		// bool.TryParse sets IsVisible to false when the text is not a boolean, so an unreadable
		// value hides the viewpoint; a missing attribute keeps the default true.
		if (at != null)
			bool.TryParse(at.Value, out h.IsVisible);
		foreach (System.Xml.XmlNode nn in n.ChildNodes)
		{
			if (string.Compare(nn.Name, StringTable.DecodeString(34062), true) == 0)
				h.Name = nn.InnerText;
			else if (string.Compare(nn.Name, StringTable.DecodeString(34071), true) == 0)
				h.Date = System.DateTime.Parse(nn.InnerText);
			else if (string.Compare(nn.Name, StringTable.DecodeString(34072), true) == 0)
				h.Comment = nn.InnerText;
        }
		return h;
	}

	internal override System.Xml.XmlElement ToXml(System.Xml.XmlDocument doc, double version)
	{
        return ToNamespacedXml(doc, "", version);
    }

	/// <summary>
	/// ns is applied to the element and to every child; ToXml passes an empty string, which yields
	/// elements with no namespace. Only values that differ from the defaults are written: IsVisible
	/// only when false, under an attribute name chosen by version, and Date only when it is not
	/// MinValue.
	/// </summary>
	internal System.Xml.XmlElement ToNamespacedXml(System.Xml.XmlDocument doc, string ns, double version)
	{
		System.Xml.XmlElement n = doc.CreateElement(ViewpointElementName, ns);
		if (!string.IsNullOrEmpty(Guid))
			n.SetAttribute(StringTable.DecodeString(34150), Guid);
		if (!string.IsNullOrEmpty(Index))
			n.SetAttribute(StringTable.DecodeString(34157), Index);
		if (!IsVisible)
			n.SetAttribute(version < 3 ? StringTable.DecodeString(34135) : StringTable.DecodeString(34120), StringTable.DecodeString(34466));
		if (!string.IsNullOrEmpty(Name))
		{
			System.Xml.XmlElement e = doc.CreateElement(StringTable.DecodeString(34468), ns);
			e.InnerText = Name;
			n.AppendChild(e);
		}
		if (Date != System.DateTime.MinValue)
		{
			System.Xml.XmlElement e = doc.CreateElement(StringTable.DecodeString(34477), ns);
			e.InnerText = ZenviNia.Ifc.IfcDateTime.FormatSTEP(Date.ToUniversalTime()) + StringTable.DecodeString(34486);
			n.AppendChild(e);
		}
		if (!string.IsNullOrEmpty(Comment))
		{
			System.Xml.XmlElement e = doc.CreateElement(StringTable.DecodeString(34484), ns);
			e.InnerText = Comment;
			n.AppendChild(e);
		}
		return n;
	}

	internal static string ViewpointElementName = StringTable.DecodeString(34434);
}

internal class SnapShot
{
	internal System.Drawing.Bitmap Snapshot;
	internal string Name = "";
	internal SnapShot(System.Drawing.Bitmap bm)
	{
		Snapshot = bm;
	}

    /// <summary>
    /// The archive must be open in a mode that allows new entries. Disposing the entry stream at
    /// the end of the using block finishes the entry, so the PNG bytes are complete once this
    /// returns.
    /// </summary>
    internal void WritePng(System.IO.Compression.ZipArchive zip, string fileName)
    {
        System.IO.Compression.ZipArchiveEntry e = zip.CreateEntry(fileName);
        using (System.IO.Stream s = e.Open())
        {
            Snapshot.Save(s, System.Drawing.Imaging.ImageFormat.Png);
        }
    }
}

internal class ReferenceLink : ZenviNia.BCF.BcfEntity
{
	public override string getKW { get { return ReferenceLinkElementName; } }
	internal string Description = "";
	internal string Location = "";
	internal string Guid = "";
	internal bool IsPrimary = false;
	internal ReferenceLink()
	{ }
	/// <summary>
	/// Stores t as Description, d as Location and g as Guid; IsPrimary stays false.
	/// </summary>
	internal ReferenceLink(string t, string d, string g)
	{
		Description = t;
		Location = d;
		Guid = g;
	}

	internal static ReferenceLink Parse(System.Xml.XmlNode n)
	{
		ReferenceLink ti = new ReferenceLink();
		if (n.Attributes[StringTable.DecodeString(10899)] != null)
			ti.Guid = n.Attributes[StringTable.DecodeString(10899)].Value;
		// bool.Parse accepts only true or false, ignoring case and surrounding white space, and
		// otherwise throws FormatException, which ends the parse.
		if (n.Attributes[StringTable.DecodeString(10911)] != null)
			ti.IsPrimary = bool.Parse(n.Attributes[StringTable.DecodeString(10911)].Value);
		foreach (System.Xml.XmlNode nc in n.ChildNodes)
		{
			if (string.Compare(nc.Name, StringTable.DecodeString(11002), true) == 0)
				ti.Description = nc.InnerText;
			else if (string.Compare(nc.Name, StringTable.DecodeString(10952), true) == 0)
				ti.Location = nc.InnerText;
		}
		return ti;
	}

	/// <summary>
	/// The id attribute and both children are always written, even as empty strings; the primary
	/// flag appears only when IsPrimary is true.
	/// </summary>
	internal override System.Xml.XmlElement ToXml(System.Xml.XmlDocument doc, double version)
	{
		System.Xml.XmlElement n = doc.CreateElement(ReferenceLinkElementName);
		n.SetAttribute(StringTable.DecodeString(10795), Guid);
		if (IsPrimary)
			n.SetAttribute(StringTable.DecodeString(10813), StringTable.DecodeString(10840));
		System.Xml.XmlElement e = doc.CreateElement(StringTable.DecodeString(10845));
		e.InnerText = Description;
		n.AppendChild(e);
		e = doc.CreateElement(StringTable.DecodeString(11179));
		e.InnerText = Location;
		n.AppendChild(e);
		return n;
	}

	internal static string ReferenceLinkElementName = StringTable.DecodeString(11195);
}

internal class Snippet : ZenviNia.BCF.BcfEntity
{
	public override string getKW { get { return SnippetElementName; } }
	internal string Label = "";
	internal string Reference = "";
	internal System.Guid Guid = System.Guid.Empty;
	internal bool IsExternal = false;
	internal Snippet() { }

	/// <summary>
	/// Only the two child elements are read; Guid and IsExternal keep their defaults, so a Snippet
	/// built by Parse writes neither attribute.
	/// </summary>
	internal static Snippet Parse(System.Xml.XmlNode n)
	{
		Snippet vp = new Snippet();
		foreach (System.Xml.XmlNode nc in n.ChildNodes)
		{
			if (string.Compare(nc.Name, StringTable.DecodeString(11142), true) == 0)
				vp.Label = nc.InnerText;
			else if (string.Compare(nc.Name, StringTable.DecodeString(11157), true) == 0)
				vp.Reference = nc.InnerText;
		}
		return vp;
	}

	internal override System.Xml.XmlElement ToXml(System.Xml.XmlDocument doc, double version)
	{
		System.Xml.XmlElement n = doc.CreateElement(SnippetElementName);
        if (!string.IsNullOrEmpty(Label))
        {
            System.Xml.XmlElement e = doc.CreateElement(StringTable.DecodeString(11233));
			{
				e.InnerText = Label;
				n.AppendChild(e);
			}
		}
        if (!string.IsNullOrEmpty(Reference))
		{
			System.Xml.XmlElement e = doc.CreateElement(StringTable.DecodeString(11263));
			e.InnerText = Reference;
			n.AppendChild(e);
		}
		// Guid.Empty counts as absent; any other value is formatted and then lowercased.
		if (Guid != System.Guid.Empty)
			n.SetAttribute(StringTable.DecodeString(11211), Guid.ToString(StringTable.DecodeString(11212)).ToLower());
		if (IsExternal)
			n.SetAttribute(StringTable.DecodeString(11218), StringTable.DecodeString(11225));
		return n;
	}

	internal static string SnippetElementName = StringTable.DecodeString(11042);
}

internal class BcfViewpoint : ZenviNia.BCF.BcfEntity
{
	public override string getKW { get { return AnnotationElementName; } }
	internal BcfVisualizationInfo Link;
	internal string SnapshotReference = "", BimSnippetReference = "", ViewpointReference = "";
	internal Snippet BimSnippet;
	internal string Title = "";
	internal string Description = "";
	internal int Index = int.MaxValue;
	/// <summary>
	/// Each new instance gets a fresh random id, so an entry built in code has an id without
	/// further setup; Parse replaces it only when the id attribute exists.
	/// </summary>
	internal System.Guid Guid = System.Guid.NewGuid();
	internal BcfViewpoint() { }

	/// <summary>
	/// Fills this instance in place and reads only Title, Description, Index and the id; the
	/// reference strings, Link and BimSnippet are touched by neither Parse nor ToXml.
	/// </summary>
	internal void Parse(System.Xml.XmlNode n)
	{
		foreach (System.Xml.XmlNode nc in n.ChildNodes)
		{
			if (string.Compare(nc.Name, StringTable.DecodeString(11056), true) == 0)
				Title = nc.InnerText;
			else if (string.Compare(nc.Name, StringTable.DecodeString(11070), true) == 0)
				Description = nc.InnerText;
			else if (string.Compare(nc.Name, StringTable.DecodeString(11015), true) == 0)
				int.TryParse(nc.InnerText, out Index);
		}
		System.Xml.XmlAttribute at = n.Attributes[StringTable.DecodeString(11017)];
		// A malformed id makes TryParse set Guid to Guid.Empty, replacing the random default, and
		// that empty id is then written by ToXml.
		if (at != null)
			System.Guid.TryParse(at.Value, out Guid);
	}

	internal override System.Xml.XmlElement ToXml(System.Xml.XmlDocument doc, double version)
	{
		// The element name depends on the version, so the same BcfViewpoint is written under one
		// name below 3 and under AnnotationElementName from 3 on.
		System.Xml.XmlElement n = doc.CreateElement(version < 3 ? StringTable.DecodeString(11128) : AnnotationElementName);
		n.SetAttribute(StringTable.DecodeString(11089), Guid.ToString(StringTable.DecodeString(11098)));
        if (!string.IsNullOrEmpty(Title))
        {
            System.Xml.XmlElement e = doc.CreateElement(StringTable.DecodeString(9417));
			e.InnerText = Title;
			n.AppendChild(e);
		}
        if (!string.IsNullOrEmpty(Description))
		{
			System.Xml.XmlElement e = doc.CreateElement(StringTable.DecodeString(9278));
			e.InnerText = Description;
			n.AppendChild(e);
		}
		// int.MaxValue marks an unset index, so only a parsed or assigned value produces this
		// child, e.g. Index 7 is written as "7".
		if (Index != int.MaxValue)
		{
			System.Xml.XmlElement e = doc.CreateElement(StringTable.DecodeString(9221));
			e.InnerText = Index.ToString();
			n.AppendChild(e);
		}
		return n;
	}

	internal static string AnnotationElementName = StringTable.DecodeString(9651);
}
