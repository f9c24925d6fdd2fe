/// <summary>
/// 一般的なシングルトンクラス
/// </summary>
public class Singleton <T> where T : class, new ()
{
    /// <summary>
    /// Built once by the static initializer before the first read of instance, and never replaced.
    /// </summary>
    static readonly T singleton = new T ();

    public static T instance {
        get {
            return singleton;
        }
    }
}
