namespace ElneLor.Components
{
  public class StringHelper
  {
    /// <summary>
    /// Runs crElneLor.Startup() before StringHelper is first used.
    /// </summary>
    static StringHelper() {
      crElneLor.Startup();
    }

    public StringHelper()
    {
    }
  }
}
