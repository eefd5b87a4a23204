/*
 * Tests for ElneLor.Components configuration. ElneLorConfigHandler turns a section of
 * add/key/value entries into a typed ConfigManager. A name-based reflection lookup reaches the
 * case-insensitive comparer. The last test renders the example site's Default.aspx through the
 * in-process host and checks the values it shows.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using ElneLor.Components;
using Xunit;

// Both test classes host the web example in-process; two ASP.NET hosts started at once in one process fail under Mono.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElneLor.Tests {
  public class ComponentsTests {

    [Fact]
    public void ConfigSectionFillsConfigManagerAndLeavesMissingEntriesUnset() {
      XmlDocument doc = new XmlDocument();
      doc.LoadXml("<ElneLor><add key=\"AdministratorPrivId\" value=\"5\" /><add key=\"SecurityVerifyCode\" value=\"true\" />"
        + "<add key=\"MobileTypePriv\" value=\"1,2\" /><add key=\"Theme\" value=\"blue\" /></ElneLor>");

      // Only the section node is used, so parent and context can be null. Values come back typed:
      // "5" as int, "true" as bool, "1,2" kept as a string.
      ConfigManager config = (ConfigManager)new ElneLorConfigHandler().Create(null, null, doc.DocumentElement);

      Assert.Equal(5, config.AdministratorPrivId);
      Assert.True(config.SecurityVerifyCode);
      Assert.Equal("1,2", config.MobileTypePriv);
      Assert.Equal("blue", config.Theme);
      // Entries left out of the section.
      Assert.Equal(0, config.PageSize);
      Assert.False(config.OAHelp);
      Assert.Null(config.WebSignButton);
    }

    [Fact]
    public void CaseInsensitiveHashtableFindsKeysThatDifferOnlyInCase() {
      // The comparer is looked up by full name from ConfigManager's assembly. If the name changes,
      // GetType returns null and creation fails.
      IEqualityComparer comparer = (IEqualityComparer)Activator.CreateInstance(
        typeof(ConfigManager).Assembly.GetType("ElneLor.Components.myCultureComparer"));
      Hashtable table = new Hashtable(comparer);
      table["Abc"] = 1;

      Assert.Equal(1, table["ABC"]);
      // A Hashtable needs equal hash codes for case variants, as well as equality, to find "ABC"
      // under "Abc".
      Assert.Equal(comparer.GetHashCode("theme"), comparer.GetHashCode("THEME"));
    }

    [Fact]
    public void HostRendersPageWithSectionValues() {
      string dir = AppDomain.CurrentDomain.BaseDirectory;
      // Walks up from the test output folder until the example site's web.config is found.
      while (!File.Exists(Path.Combine(dir, "examples", "ElneLor.Web", "web.config"))) {
        dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
      }

      string html = ElneLor.Host.Program.Render(Path.Combine(dir, "examples", "ElneLor.Web"), "Default.aspx", "");

      Assert.Contains("<h1>" + ConfigManager.ApplicationName + "</h1>", html);
      // Unlike the section parsed above, the page is expected to show PageSize 20 and Theme
      // "default".
      Assert.Contains("<tr><td>PageSize</td><td>20</td></tr>", html);
      Assert.Contains("<tr><td>Theme</td><td>default</td></tr>", html);
    }
  }
}
