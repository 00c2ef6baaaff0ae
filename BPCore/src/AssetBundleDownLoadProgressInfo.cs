/// <summary>
/// current is an index out of total bundles. currentProgress and currentSize describe that one
/// bundle only.
/// </summary>
public struct AssetBundleDownLoadProgressInfo
{
    #region member

    public int      current;        // 현재 번들의 인덱스
    public int      total;          // 전체 번들의 개수
    public float    currentProgress;// 현재 번들의 다운로드 진행률
    public float    currentSize;    // 현재 번들의 크기
    public bool     isNewVersion;

    #endregion member
}
