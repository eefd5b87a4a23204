using System.Security.Cryptography;

namespace ElneLor.Components {
  /// <summary>
  /// 摘要：HashAlgorithm 类支持 散列(hash) 值盐粒（Salt）。
  /// </summary>
  public class Hash {
    /// <summary>
    /// 散列(hash)签名算法【明文输入，密文输出[自动加密]】
    /// </summary>
    public enum ServiceProviderEnum : int {
      /// <summary>
      /// 摘要：代表 SHA1(160 位) 的抽象类
      /// </summary>
      SHA1 = 0,
      /// <summary>
      /// 摘要：代表 SHA256(256 位) 的抽象类
      /// </summary>
      SHA256 = 1,
      /// <summary>
      /// 摘要：代表 SHA384(384 位) 的抽象类
      /// </summary>
      SHA384 = 2,
      /// <summary>
      /// 摘要：代表 SHA512(512 位) 的抽象类
      /// </summary>
      SHA512 = 3,
      /// <summary>
      /// 摘要：代表消息摘要算法 MD5(128 位) 的抽象类
      /// </summary>
      MD5 = 4
    }

    private string _Salt;
    /// <summary>
    /// The hash algorithm comes from ServiceProviderEnum. MD5 gives 128 bits and SHA512 gives 512
    /// bits of output.
    /// </summary>
    private HashAlgorithm _Service;

    /// <summary>
    /// 摘要：获取或设置干扰字符串【盐粒】(噪音、乱码)
    /// </summary>
    /// <value>密钥为任意字符串或字符数组</value>
    public string Salt {
      get { return _Salt; }
      set { _Salt = value; }
    }

    /// <summary>
    /// Runs crElneLor.Startup() before any hashing.
    /// </summary>
    static Hash() {
      crElneLor.Startup();
    }

  }
}
