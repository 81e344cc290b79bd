// Small working replacement of the magazine's web API, not the real server: answers its requests.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using AllGamesBase;

namespace MagazineServer {

// data.json, as read.
public class City { public string id, name; }
public class State { public string id, name; public List<City> cities; }
public class Subject { public string id, text; }
public class Party { public string id, name, email, mobile, city; }
public class Edition { public string id, date; public int pages; public List<List<string>> parties; }
public class Store {
	public List<State> states;
	public List<Subject> enquirySubjects, likeSubjects;
	public List<Party> parties;
	public List<Edition> editions;
	public List<string> ads, notifications;
}

/// <summary>
/// The web API's replacement: /emazineapi.php?remgt=CODE&amp;... answers in XML, /images/... is one blank PNG.
/// Users, enquiries and likes (per user id) are kept in memory while it runs.
/// </summary>
public class Server {

	public Store data;
	public List<UserData> users = new List<UserData>();
	public Dictionary<string, List<Enquiry>> enquiries = new Dictionary<string, List<Enquiry>>(), likes = new Dictionary<string, List<Enquiry>>();
	// The addresses asked for, as a web server's access log keeps them.
	public List<string> requests = new List<string>();

	byte[] png;
	HttpListener listener;
	readonly object gate = new object();
	NameValueCollection query, form;
	string images;

	public Server () {
		data = JsonSerializer.Deserialize<Store>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")), new JsonSerializerOptions { IncludeFields = true });
		png = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "blank.png"));
	}

	public void Start (int port) {
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Listen) { IsBackground = true }.Start();
	}

	public void Stop () {
		listener.Close();
	}

	void Listen () {
		while (true) {
			HttpListenerContext context;
			try {
				context = listener.GetContext();
			} catch (Exception) {
				return;
			}
			lock (gate) {
				try {
					Serve(context);
				} catch (Exception) {
					context.Response.StatusCode = 500;
				}
				context.Response.Close();
			}
		}
	}

	void Serve (HttpListenerContext context) {
		HttpListenerRequest request = context.Request;
		requests.Add(request.RawUrl);
		string path = request.Url.AbsolutePath;
		if (path.StartsWith("/images/")) {
			Send(context, png, "image/png");
			return;
		}
		if (path != "/emazineapi.php") {
			context.Response.StatusCode = 404;
			return;
		}
		int q = request.RawUrl.IndexOf('?');
		query = HttpUtility.ParseQueryString(q < 0 ? string.Empty : request.RawUrl.Substring(q));
		form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
		images = "http://" + request.Headers["Host"] + "/images/";

		object answer = Answer(Get("remgt"));
		MemoryStream stream = new MemoryStream();
		XmlSerializerNamespaces none = new XmlSerializerNamespaces();
		none.Add(string.Empty, string.Empty);
		using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true })) {
			new XmlSerializer(answer.GetType()).Serialize(writer, answer, none);
		}
		Send(context, stream.ToArray(), "text/xml; charset=utf-8");
	}

	void Send (HttpListenerContext context, byte[] body, string type) {
		context.Response.ContentType = type;
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
	}

	/// <summary>
	/// A parameter from the query string, else from the posted form.
	/// </summary>
	string Get (string key) {
		return query[key] ?? form[key];
	}

	static Response No (string why) {
		return new Response { error = why };
	}

	static string Year (Edition e) {
		return e.date.Substring(0, 4);
	}

	object Answer (string remgt) {
		Response ok = new Response { error = string.Empty };
		UserData user = users.Find(u => u.emailid == Get("emailid"));
		switch (remgt) {
		case "111":
			string year = Get("ilistyear") ?? data.editions.Max(Year);
			ok.ads = data.ads.Select(a => new Item { imageurl = images + "ads/" + a + ".png" }).ToList();
			ok.issues = data.editions.Where(e => Year(e) == year).OrderByDescending(e => e.date)
				.Select(e => new Item { MAGZINEEDITIONSID = e.id, DATEOFEDITIONS = e.date, thumburl = images + e.id + "/thumb.png" }).ToList();
			return ok;
		case "101":
			ok.issues = data.editions.Select(Year).Distinct().OrderBy(y => y).Select(y => new Item { year = y }).ToList();
			return ok;
		case "1022":
			return new ResponseNotification { error = string.Empty, data = new DataNotification { items = data.notifications.Select(n => new Item { notification = n }).ToList() } };
		case "505":
			if (user == null)
				return No("No account for this email id.");
			return user.password == Get("password") ? ok : No("Wrong password.");
		case "1011":
			if (user != null)
				return No("This email id is already registered.");
			user = new UserData { user_id = (users.Count + 1).ToString(), password = Get("password") };
			Fill(user);
			users.Add(user);
			return ok;
		case "121":
			if (user == null)
				return No("No account for this email id.");
			user.password = Get("newpass");
			return ok;
		case "510":
			ok.data = new Data { items = data.states.Select(s => new Item { stateid = s.id, statename = s.name }).ToList() };
			return ok;
		case "515":
			State state = data.states.Find(s => s.id == Get("st"));
			if (state == null)
				return No("Unknown state.");
			return new ResponseCities { error = string.Empty, cities = state.cities.Select(c => new Item { cityid = c.id, cityname = c.name }).ToList() };
		case "721":
			if (user == null)
				return No("No account for this email id.");
			ok.user_profile_details = new UserData { user_id = user.user_id, fullname = user.fullname, emailid = user.emailid, firmname = user.firmname, contactno = user.contactno,
				address = user.address, date_of_birth = user.date_of_birth, city_id = user.city_id, state_id = user.state_id, pincode = user.pincode };
			return ok;
		case "631":
			UserData owner = users.Find(u => u.user_id == Get("uid"));
			if (owner == null)
				return No("Unknown user.");
			if (user != null && user != owner)
				return No("This email id is used by another account.");
			Fill(owner);
			return ok;
		case "525":
			List<Subject> subjects = Get("type") == "1" ? data.enquirySubjects : Get("type") == "2" ? data.likeSubjects : null;
			if (subjects == null)
				return No("Unknown subject type.");
			return new ResponseEnquiry { error = string.Empty, items = subjects.Select(s => new Item { subjectid = s.id, subject = s.text }).ToList() };
		case "411":
		case "401":
		case "511":
		case "611":
			Edition edition = data.editions.Find(e => e.id == Get("eno"));
			if (edition == null)
				return No("Unknown edition.");
			int page;
			if (!int.TryParse(Get("pno"), out page) || page < 1 || page > edition.pages)
				return No("Unknown page.");
			List<Party> parties = data.parties.Where(p => page <= edition.parties.Count && edition.parties[page - 1].Contains(p.id)).ToList();
			if (remgt == "401") {
				ok.pages = Enumerable.Range(page, Math.Min(4, edition.pages - page + 1)).Select(n => new IssueDetails { pagecount = edition.pages,
					pageimagethumburl = images + edition.id + "/p" + n + "_thumb.png", pageimageurl = images + edition.id + "/p" + n + ".png" }).ToList();
				return ok;
			}
			if (remgt == "411") {
				ok.pageDetails = parties.Select(p => new PageDetails { party_name = p.name, party_id = p.id, email = p.email, mobile = p.mobile, city = p.city }).ToList();
				return ok;
			}
			UserData sender = users.Find(u => u.emailid == Get("e"));
			Party party = parties.Find(p => p.id == Get("prtid"));
			Subject subject = (remgt == "511" ? data.enquirySubjects : data.likeSubjects).Find(s => s.id == Get("subject"));
			if (sender == null)
				return No("No account for this email id.");
			if (party == null)
				return No("Unknown party.");
			if (subject == null)
				return No("Unknown subject.");
			List(remgt == "511" ? enquiries : likes, sender.user_id).Add(new Enquiry { partyname = party.name, city = party.city, edition = edition.date.Substring(0, 10),
				pageno = page.ToString(), requestdate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), subjecttext = subject.text, message = Get("message") });
			return ok;
		case "601":
		case "621":
			UserData reader = users.Find(u => u.user_id == Get("uid"));
			if (reader == null)
				return No("Unknown user.");
			if (remgt == "601")
				ok.enquiries = List(enquiries, reader.user_id);
			else
				ok.likes = List(likes, reader.user_id);
			return ok;
		}
		return No("Unknown request.");
	}

	/// <summary>
	/// The profile fields that registration and change profile send.
	/// </summary>
	void Fill (UserData user) {
		user.emailid = Get("emailid");
		user.fullname = Get("fullname");
		user.firmname = Get("firmname");
		user.contactno = Get("contactno");
		user.date_of_birth = Get("dob");
		user.address = Get("address");
		user.state_id = Get("state");
		user.city_id = Get("city");
		user.pincode = Get("pincode");
	}

	static List<Enquiry> List (Dictionary<string, List<Enquiry>> lists, string userId) {
		if (!lists.ContainsKey(userId))
			lists.Add(userId, new List<Enquiry>());
		return lists[userId];
	}
}

}
