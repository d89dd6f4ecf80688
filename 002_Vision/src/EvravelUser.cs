/*
 * Holds the user profile that the account utility fills from a successful login reply. The setters
 * are internal, so only this assembly assigns values. Accesses is the comma-split form of access.
 * ToString returns JSON through VisionHelper.ToJson and falls back to UserName if serialization
 * throws.
 */
using System;

/// <summary>
/// 服务器返回的用户信息
/// </summary>
public class EvravelUser
{
    public int ID { get; internal set; }
    public string Email { get; internal set; }
    public string UserName { get; internal set; }
    public string uName { get; internal set; }
    public string Url { get; internal set; }
    public short Status { get; internal set; }
    public int Type { get; internal set; }
    public string MaxSpace { get; internal set; }
    public string Space { get; internal set; }
    public string uImage { get; internal set; }
    public DateTime RegistrationDate { get; internal set; }
    public int MaxBookCount { get; internal set; }
    public int MonthBookCount { get; internal set; }
    public int BookCount { get; internal set; }
    public int MaxOutput { get; internal set; }
    public string RealName { get; internal set; }
    public string Telephone { get; internal set; }
    public string Addr { get; internal set; }
    public string List { get; internal set; }
    public string UserKey { get; internal set; }
    public string Plan { get; internal set; }
    public string access { get; internal set; }
    public string[] Accesses { get; internal set; }

    public override string ToString()
    {
        try
        {
            return VisionHelper.ToJson(this);
        }
        catch
        {
            return this != null ? UserName : "null";
        }
    }
}
