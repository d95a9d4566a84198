using System;

/// <summary>
/// Exception for failed value checks, also Null!
/// </summary>
public class MelronoValueCheckException : MelronoException {
  /// <summary>
  ///   常规异常构造：普通文字信息
  /// </summary>
  public MelronoValueCheckException(string message) : base(message) { }

  /// <summary>
  ///   常规异常构造2：加强文字信息
  /// </summary>
  public MelronoValueCheckException(string message, string inBrackets) : base(message, inBrackets) { }

  /// <summary>
  ///   常规异常构造3：继承另一个异常。
  /// </summary>
  public MelronoValueCheckException(string message, Exception innerException) : base(message, innerException) { }
}
