using System.Collections.Generic;
using System.IO;
using syvelin.Storage;
using Xunit;

namespace Eden.Tests
{
	public class StorageTests : Scene
	{
		readonly string m_path = Path.Combine(Path.GetTempPath(), "eden-test-" + Path.GetRandomFileName(), "setting.eden");

		public StorageTests()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(m_path));
			Data.Setting.pathDb = m_path;
			Data.Setting.Create();
		}

		[Fact]
		public void SettingKeepsLoginsWithOneFavouriteAndTheirPictures()
		{
			Data.Setting.SaveLogin(new Data.Setting.Login { NAME = "home", HOST = "127.0.0.1", USER = "admin", PASSWORD = "secret", FAVORITE = 1 });
			Data.Setting.SaveLogin(new Data.Setting.Login { NAME = "office", HOST = "10.1.1.1", USER = "guest", PASSWORD = "pw", FAVORITE = 1 });
			Data.Setting.SaveLoginResources(new Data.Setting.LoginResources { NAME = "home", COLOR = "FF0000FF", TEXTURE = null });
			Data.Setting.SaveLoginResources(new Data.Setting.LoginResources { NAME = "office", TEXTURE = new byte[] { 1, 2, 3 } });

			Data.Setting.Login home = Data.Setting.LoadLogin("home");
			Assert.Equal("127.0.0.1", home.HOST);
			Assert.Equal("secret", home.PASSWORD);
			Assert.Equal(0, home.FAVORITE);
			List<Data.Setting.Login> all = Data.Setting.LoadAllLogins();
			Assert.Equal(new[] { "office", "home" }, all.ConvertAll(l => l.NAME));

			List<Data.Setting.LoginResources> pictures = Data.Setting.LoadAllLoginsResources();
			Data.Setting.LoginResources homePicture = pictures.Find(r => r.NAME == "home");
			Assert.Null(homePicture.TEXTURE);
			Assert.Equal("FF0000FF", homePicture.COLOR);
			Assert.Equal(new byte[] { 1, 2, 3 }, pictures.Find(r => r.NAME == "office").TEXTURE);

			Data.Setting.DeleteLogin("office");
			Assert.Single(Data.Setting.LoadAllLogins());
		}
	}
}
