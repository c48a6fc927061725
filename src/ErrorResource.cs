namespace ZalriTra.Kamui.Sayaka
{
	/// <summary>
	/// DTEからの契約エラーの取扱い
	/// </summary>
	public class ErrorResource
	{
		//資源コード
		public string ResCode;

		//稼働パターンNo
		public long Wpnr;

		//エラーコード
		public ConversionErrorCode.ConvErrCode ErrorCode;
	}
}
