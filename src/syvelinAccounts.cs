using System.Collections.Generic;
using syvelin.Storage;

public interface syvelinIAccount
{
    string name { get; set; }
    string host { get; set; }
    string user { get; set; }
    string password { get; set; }
    string color { get; set; }
    string colorName { get; set; }
    byte[] image { get; set; }
    bool isFavorite { get; set; }
    string license { get; set; }
}

public class syvelinAccount : syvelinIAccount
{
    public string name { get; set; }
    public string host { get; set; }
    public string user { get; set; }
    public string password { get; set; }
    public string color { get; set; }
    public string colorName { get; set; }
    public byte[] image { get; set; }
    public bool isFavorite { get; set; }
    public string license { get; set; }
}

// The saved gateway accounts: the LOGIN and LOGINRESOURCES tables of Data.Setting (setting.eden).
// favoriteAccounts holds the favourite ones, accounts the others.
public class syvelinAccounts
{
    private List<syvelinIAccount> m_accounts = new List<syvelinIAccount>();
    private List<syvelinIAccount> m_favoriteAccounts = new List<syvelinIAccount>();
    private List<syvelinIAccount> m_defaultAccount = new List<syvelinIAccount>();

    public syvelinAccounts()
    {
        syvelinAccount demo = new syvelinAccount();
        demo.name = "Demo";
        demo.host = "demo.example";
        demo.user = "demo";
        demo.password = "<password>";
        demo.color = "FFFFFFFF";
        demo.colorName = "FFFFFFFF";
        m_defaultAccount.Add(demo);
    }

    public List<syvelinIAccount> accounts { get { return m_accounts; } }
    public List<syvelinIAccount> favoriteAccounts { get { return m_favoriteAccounts; } }
    public List<syvelinIAccount> defaultAccount { get { return m_defaultAccount; } }

    public void LoadStorage()
    {
        m_accounts.Clear();
        m_favoriteAccounts.Clear();

        Dictionary<string, Data.Setting.LoginResources> resources = new Dictionary<string, Data.Setting.LoginResources>();
        foreach (Data.Setting.LoginResources res in Data.Setting.LoadAllLoginsResources())
            resources[res.NAME] = res;

        foreach (Data.Setting.Login login in Data.Setting.LoadAllLogins())
        {
            syvelinAccount acc = new syvelinAccount();
            acc.name = login.NAME;
            acc.host = login.HOST;
            acc.user = login.USER;
            acc.password = login.PASSWORD;
            acc.isFavorite = login.FAVORITE > 0;
            Data.Setting.LoginResources res;
            if (resources.TryGetValue(login.NAME, out res))
            {
                acc.color = res.COLOR;
                acc.colorName = res.COLORNAME;
                acc.image = res.TEXTURE;
            }

            if (acc.isFavorite)
                m_favoriteAccounts.Add(acc);
            else
                m_accounts.Add(acc);
        }
    }

    public void AddStorage(syvelinIAccount account)
    {
        Data.Setting.Login login = new Data.Setting.Login();
        login.NAME = account.name;
        login.HOST = account.host;
        login.USER = account.user;
        login.PASSWORD = account.password;
        login.FAVORITE = account.isFavorite ? 1 : 0;
        Data.Setting.SaveLogin(login, false);

        Data.Setting.LoginResources res = new Data.Setting.LoginResources();
        res.NAME = account.name;
        res.COLOR = account.color;
        res.COLORNAME = account.colorName;
        res.TEXTURE = account.image;
        Data.Setting.SaveLoginResources(res);

        LoadStorage();
    }

    public void ChangeStorage(syvelinIAccount oldAccount, syvelinIAccount newAccount)
    {
        if (oldAccount.name != newAccount.name)
        {
            Data.Setting.DeleteLogin(oldAccount.name);
            Data.Setting.DeleteLoginResources(oldAccount.name);
        }
        AddStorage(newAccount);
    }

    public void RemoveStorage(string name)
    {
        Data.Setting.DeleteLogin(name);
        Data.Setting.DeleteLoginResources(name);
        Data.Setting.DeleteLoginResolve(name);
        LoadStorage();
    }

    public void SetFavoriteStorage(string name, bool bFavorite)
    {
        Data.Setting.SetFavoriteLogin(name, bFavorite);
        LoadStorage();
    }

    // A name that no saved account has yet: "name", else "name (2)", "name (3)"...
    public string EnsureNoDuplicateName(string name)
    {
        LoadStorage();
        string candidate = name;
        int n = 1;
        while (exists(candidate))
        {
            n++;
            candidate = name + " (" + n + ")";
        }
        return candidate;
    }

    private bool exists(string name)
    {
        return m_accounts.Exists(a => a.name == name) || m_favoriteAccounts.Exists(a => a.name == name);
    }
}
