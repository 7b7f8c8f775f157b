// XmlPost.js: the browser half of the pages' dependent lists. XmlPost_X(select) asks the same page
// again with the select's value in the query parameter its Page_Load reads (table below; a view may
// override one in XmlPostParam), fills ddl_X or lib_X from the "id|name,id|- name" reply, and keeps
// the hidden field hid_X that the page's save reads. A list box lib_XBox / lib_XCity is a source:
// choosing an entry adds "parent-id" to the list lib_X and to hid_X ("a-b|c-d|"); a double click
// on lib_X takes the entry out again.
var XmlPostParams = { WorkPlaceCity: "provinceid", WishWorkPlaceCity: "provinceid", LocusCity: "provinceid",
	LocusPlaceCity: "provinceid", HomePlaceCity: "homeplaceid", JobTypeSub: "jobtypeid", JobTypeBox: "jobtypeid",
	WorkPlaceBox: "workplaceid", WishJob: "wishjobid", WishJobBox: "wishjobid", CurrentJob: "currentjobid",
	Cert: "certid", Skill: "skillid", TypeSubid: "typeid" };
var XmlPostTargets = { Cert: "CertSub", Skill: "SkillName" };

function XmlPost_Get(id) { return document.getElementById(id); }

function XmlPost(name, sel) {
	var param = (window.XmlPostParam && XmlPostParam[name]) || XmlPostParams[name];
	var id = XmlPostTargets[name] || name;
	var t = XmlPost_Get("ddl_" + id) || XmlPost_Get("lib_" + id), h = XmlPost_Get("hid_" + id);
	var x = new XMLHttpRequest();
	x.open("GET", location.pathname + (location.search ? location.search + "&" : "?") + param + "=" + encodeURIComponent(sel.value), true);
	x.onreadystatechange = function () {
		if (x.readyState != 4 || x.status != 200 || !t) return;
		t.options.length = 0;
		var rows = x.responseText ? x.responseText.split(",") : [];
		for (var i = 0; i < rows.length; i++) {
			var p = rows[i].indexOf("|");
			if (p > 0) t.options.add(new Option(rows[i].substring(p + 1), rows[i].substring(0, p)));
		}
		if (t.multiple || t.size > 1) return;
		if (h && !t.onchange) t.onchange = function () { h.value = this.value; };
		if (t.onchange) t.onchange();
	};
	x.send(null);
}

function XmlPost_Keep(l, h) {
	var v = "";
	for (var i = 0; i < l.options.length; i++) { l.options[i].selected = true; v += l.options[i].value + "|"; }
	if (h) h.value = v;
}

function XmlPost_Wire(src) {
	var b = src.id.replace(/^lib_|Box$|City$/g, ""), l = XmlPost_Get("lib_" + b), h = XmlPost_Get("hid_" + b);
	var p = XmlPost_Get("ddl_" + b) || XmlPost_Get("ddl_" + b + "Area");
	if (!l) return;
	src.onchange = function () {
		var o = src.options[src.selectedIndex];
		if (!o) return;
		var v = p ? p.value + "-" + o.value : o.value;
		for (var i = 0; i < l.options.length; i++) if (l.options[i].value == v) return;
		l.options.add(new Option(o.text.replace(/^- /, ""), v));
		XmlPost_Keep(l, h);
	};
	l.ondblclick = function () {
		if (l.selectedIndex >= 0) l.remove(l.selectedIndex);
		XmlPost_Keep(l, h);
	};
}

window.addEventListener("load", function () {
	var s = document.getElementsByTagName("select");
	for (var i = 0; i < s.length; i++) if (/^lib_\w+(Box|City)$/.test(s[i].id)) XmlPost_Wire(s[i]);
	// After the validators passed, entries added here are not posted as list selections (also on a
	// __doPostBack): the save reads hid_X, and the server's list box fails on a value it did not render.
	var f = document.Form1, submit = f && f.submit;
	if (!f) return;
	var clean = function () {
		for (var i = 0; i < s.length; i++) if (s[i].multiple || s[i].size > 1)
			for (var j = 0; j < s[i].options.length; j++) if (!s[i].options[j].defaultSelected) s[i].options[j].selected = false;
	};
	f.addEventListener("submit", function (e) { if (!e.defaultPrevented) clean(); });
	f.submit = function () { clean(); submit.call(f); };
});

function XmlPost_WorkPlaceCity(s) { XmlPost("WorkPlaceCity", s); }
function XmlPost_WishWorkPlaceCity(s) { XmlPost("WishWorkPlaceCity", s); }
function XmlPost_LocusCity(s) { XmlPost("LocusCity", s); }
function XmlPost_LocusPlaceCity(s) { XmlPost("LocusPlaceCity", s); }
function XmlPost_HomePlaceCity(s) { XmlPost("HomePlaceCity", s); }
function XmlPost_JobTypeSub(s) { XmlPost("JobTypeSub", s); }
function XmlPost_JobTypeBox(s) { XmlPost("JobTypeBox", s); }
function XmlPost_WorkPlaceBox(s) { XmlPost("WorkPlaceBox", s); }
function XmlPost_WishJob(s) { XmlPost("WishJob", s); }
function XmlPost_WishJobBox(s) { XmlPost("WishJobBox", s); }
function XmlPost_CurrentJob(s) { XmlPost("CurrentJob", s); }
function XmlPost_Cert(s) { XmlPost("Cert", s); }
function XmlPost_Skill(s) { XmlPost("Skill", s); }
function XmlPost_TypeSubid(s) { XmlPost("TypeSubid", s); }
