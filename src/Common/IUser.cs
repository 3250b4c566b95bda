namespace Common
{
    /// <summary>
    /// An authorized user, as held by CurrentUser.
    /// </summary>
    public interface IUser
    {
        string UserName { get; }
        string FullName { get; }
        int Number { get; }
        bool IsMemberOf(GID groupId);
    }
}
