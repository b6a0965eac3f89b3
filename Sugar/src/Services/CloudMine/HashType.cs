namespace Sugar.Services.CloudMine
{
    /// <summary>
    /// MD5 and SHA1 are the only hash options.
    /// </summary>
    public enum HashType 
    { 
        MD5, 
        SHA1 
    }
}
