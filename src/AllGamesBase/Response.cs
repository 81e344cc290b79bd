/*
 * Shapes that XmlSerializer maps the server's XML answers onto. All four classes read the same
 * response root, so the caller picks the class by the request it sent. Each List field marked
 * XmlElement takes repeated sibling elements of that name with no wrapper element, e.g. two
 * <pages> elements give pages.Count == 2.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace AllGamesBase {

// Server answers. Success is an empty error element.

[System.Serializable]
[XmlRoot("response")]
public class Response{
	[XmlElement("error")]
	public string error;
	[XmlElement("issues")]
	public List<Item> issues;
	[XmlElement("ads")]
	public List<Item> ads;
	[XmlElement("data")]
	public Data data;
	[XmlElement("pagedetails")]
	public List<PageDetails> pageDetails;
	[XmlElement("pages")]
	public List<IssueDetails> pages;
	[XmlElement("likes")]
	public List<Enquiry> likes;
	[XmlElement("enquiries")]
	public List<Enquiry> enquiries;
	[XmlElement("user_profile_details")]
	public UserData user_profile_details;
}

[System.Serializable]
[XmlRoot("response")]
public class ResponseNotification{
	[XmlElement("error")]
	public string error;
	[XmlElement("data")]
	public DataNotification data;
}

[System.Serializable]
[XmlRoot("response")]
public class ResponseEnquiry{
	[XmlElement("error")]
	public string error;
	[XmlElement("items")]
	public List<Item> items;
}

[System.Serializable]
[XmlRoot("response")]
public class ResponseCities{
	[XmlElement("error")]
	public string error;
	[XmlElement("cities")]
	public List<Item> cities;
}

}
