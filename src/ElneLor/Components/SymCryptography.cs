using System.Security.Cryptography;

namespace ElneLor.Components {
  /// <summary>
  /// 摘要：Cryptography 类支持 密钥和密钥向量（IV）。Key 不能为空，长度可为：Rijndael 和 RC2 可变；DES 为 64 位；TripleDES 为 128 位或 192 位。
  /// </summary>
  public class SymCryptography {
    /// <summary>
    ///  摘要：加密签名使用的算法对象【用密钥构造初始化】
    /// </summary>
    public enum ServiceProviderEnum : int {
      /// <summary>
      /// 摘要：使用 高级加密标准 (AES) 算法【Key 长度在 10 到 256 之间，只允许 8 的倍数】
      /// </summary>
      Rijndael = 0,
      /// <summary>
      /// 摘要：使用 RC2 算法【Key 不能小于 40 位】
      /// </summary>
      RC2 = 1,
      /// <summary>
      /// 摘要：使用 数据加密标准 (DES) 算法【Key 需为 64 位】
      /// </summary>
      DES = 2,
      /// <summary>
      /// 摘要：使用 数据加密标准 (DES) 算法的 TripleDES 扩展名【Key 需为  128 位或 192 位】
      /// </summary>
      TripleDES = 3
    }

    /// <summary>
    /// The Key and Salt values are strings. Any conversion to the byte key and IV that the
    /// algorithm needs happens elsewhere.
    /// </summary>
    private string _Key;
    private string _Salt;
    private ServiceProviderEnum _ServiceProvider;
    /// <summary>
    /// Holds the SymmetricAlgorithm chosen by ServiceProviderEnum. Each provider has its own
    /// key-length rules, listed on the enum.
    /// </summary>
    private SymmetricAlgorithm _Service;

    /// <summary>
    /// 摘要：获取或设置【密钥】
    /// </summary>
    /// <value>密钥为任意字符串或字符数组</value>
    public string Key {
      get { return _Key; }
      set { _Key = value; }
    }

    /// <summary>
    /// 摘要：获取或设置【干扰字符串】、(噪音)盐粒、乱码
    /// </summary>
    public string Salt {
      get { return _Salt; }
      set { _Salt = value; }
    }

    /// <summary>
    /// Runs crElneLor.Startup() before any SymCryptography is used.
    /// </summary>
    static SymCryptography() {
      crElneLor.Startup();
    }

  }
}
