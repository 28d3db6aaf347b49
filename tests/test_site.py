# The jobs, tried through the running site as its users would.
import glob, os, re, sqlite3, urllib.error, urllib.parse, urllib.request as ur
from http.cookiejar import CookieJar

ur.HTTPRedirectHandler.redirect_request = lambda *args: None  # redirects are seen, not followed
results, browser = [], lambda: ur.build_opener(ur.HTTPCookieProcessor(CookieJar()))
ann, bob, admin = browser(), browser(), browser()


def page(b, path, **form):  # the body, or where a redirect goes
    try:
        return b.open("http://127.0.0.1:8080" + path, urllib.parse.urlencode(form).encode() if form else None).read().decode()
    except urllib.error.HTTPError as e:
        return f"{e.code} to {e.headers['Location']}"


def mails():
    return [open(f).read() for f in sorted(glob.glob("src/App_Data/Mail/*"), key=os.path.getmtime)]


def sql(query):
    return sqlite3.connect("src/App_Data/LANRENEX.sqlite").execute(query).fetchall()


def register(b, email, **changes):
    return page(b, "/Join", **{"Email": email, "FirstName": "A", "LastName": "Lee", "PhoneNumber": "555", "ChildFirstName": "Bo",
                               "province": "Ontario", "ConfirmRules": "true", "g-recaptcha-response": "token", **changes})


def login(b, user, mail=-1, password=None):  # with the password of the mail given
    return page(b, "/Join/Login", username=user, password=password or re.search(r" (\w{8})\.", mails()[mail])[1])[:3]


def check(job, ok):
    results.append(bool(ok))
    ok or print("FAIL", job)


def check_database():
    check("three migrations, one admin", sql("select count(*) from __MigrationHistory union all "
                                             "select count(*) from AspNetUsers where UserName like 'admin@%'") == [(3,), (1,)])


check("page name", "<!-- /promos/kidfoodnation/ -->" in page(ann, "/"))
check("numeric segment dropped, no live call", "<!-- /promos/kidfoodnation/Home/About/ -->" in page(ann, "/Home/About/42/") and
      "s.t()" not in page(ann, "/"))
check("Bgcc without analytics", "promos" not in page(ann, "/Bgcc"))
check_database()

check("register", "Thank you" in register(ann, "ann@mail.example") + register(bob, "bob@mail.example"))
first, second = mails()
check("register mails", "Thank you for registering" in first and first[-40:] != second[-40:] and " registered" in page(ann, "/"))
check("registered user", sql("select Email, PhoneNumber, ChildName, Province, IsRulesAgree from AspNetUsers where UserName like 'ann@%'")
      == [("ann@mail.example", "555", "Bo", "Ontario", 1)])
check("no captcha", "not a robot" in register(ann, "cy@mail.example", **{"g-recaptcha-response": ""}))
check("rules unticked", "agree to the rules" in register(ann, "cy@mail.example", ConfirmRules="false"))
check("e-mail taken", "Name ann@mail.example is already taken." in register(ann, "ann@mail.example")
      and len(mails()) == 2 and sql("select count(*) from AspNetUsers") == [(3,)])

check("log out", page(bob, "/Join/LogOut") == "302 to /" and page(bob, "/Join/LogOut").startswith("302 to /Join?"))
check("bad login", login(bob, "bob@mail.example", password="wrong") == login(bob, "bob@mail.example", password=" ") == "400")
check("log in", login(bob, "bob@mail.example") == "" and " registered" in page(bob, "/"))

check("reset unknown e-mail", "Password reset" in page(ann, "/Join/ForgotPassword", Email="no@mail.example") and len(mails()) == 2)
check("reset empty e-mail", "The Email field is required." in page(ann, "/Join/ForgotPassword", Email=""))
page(ann, "/Join/ForgotPassword", Email="bob@mail.example")
check("reset only through the mailed link", login(ann, "bob@mail.example", 1) == "" and page(ann, re.search(r"\d(/Join/\S+)", mails()[-1])[1]))
check("reset", "Your password reset" in mails()[-1] and login(ann, "bob@mail.example") + login(ann, "bob@mail.example", 1) == "400")

check("admin only", page(bob, "/Admin") == page(browser(), "/Admin") == "302 to /Join?ReturnUrl=%2fAdmin")
check("admin list", login(admin, "admin@portal.example", password="CHANGE_ME_PASSWORD") == "" and "ann@" in page(admin, "/Admin"))
(admin_id,), (ann_id,), (bob_id,) = sql("select Id from AspNetUsers order by UserName")
page(admin, "/Admin/UserAdmin/Edit/" + ann_id, Id=ann_id, LastName="Smith", Province="Quebec")
check("edit", "<td>Smith</td><td></td><td></td><td>Quebec</td>" in page(admin, "/Admin"))
check("edit unknown", page(admin, "/Admin/UserAdmin/Edit/x") == "302 to /Admin" and "No user with" in page(admin, "/Admin/UserAdmin/Edit/x", Id="x"))
token = re.search('Token" type="hidden" value="(.+?)"', page(admin, "/Admin"))[1]
check("delete not by GET", page(admin, "/Admin/UserAdmin/Delete/" + bob_id)[:3] == "404" and "bob@" in page(admin, "/Admin"))
page(admin, "/Admin/UserAdmin/Delete/" + bob_id, __RequestVerificationToken=token)
page(admin, "/Admin/UserAdmin/Delete/" + admin_id, __RequestVerificationToken=token)
check("delete", re.search("admin@(?!.*bob@)", page(admin, "/Admin"), re.S) and login(bob, "bob@mail.example") == "400")

os.system("./run.sh stop; ./run.sh start > /dev/null")
check_database()
print(f"{results.count(True)} passed, {results.count(False)} failed")
exit(False in results)
