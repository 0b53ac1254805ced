/*
 * Returns a Texture2D for a key, either from the shared TextureCache.joi or by decoding a file
 * from disk. Execute first creates the PathProvider.gwq directory if it is missing, answers from
 * the cache on a hit, and otherwise calls LoadFromDisk, which caches only a successful decode.
 * Each outcome reports through the answer's succeed or failed callback, and either callback may be
 * absent.
 */
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class LoadTextureRequest : ServiceBase, IAnswerOnComplete<Texture2D>, IServiceRequest<TextureRequest>, IServiceRequest
{
	private TextureRequest request;

	private IServiceAnswer<Texture2D> answer;

	private ServiceBehaviour failureBehaviour;

	public LoadTextureRequest()
	{
		// This failure behaviour is built once and reused for both failure cases, a missing file
		// and a failed decode.
		failureBehaviour = new ServiceBehaviour(StringDecoder.GetString(-1602801839), StringDecoder.GetString(-1602758389));
	}

	public void Inject(TextureRequest value)
	{
		request = value;
	}

	public IServiceRequest SetAnswer(IServiceAnswer<Texture2D> answer)
	{
		this.answer = answer;
		return this;
	}

	public void Execute()
	{
		// The directory check runs on every Execute, not only the first.
		if (!System.IO.Directory.Exists(PathProvider.gwq()))
		{
			System.IO.Directory.CreateDirectory(PathProvider.gwq());
		}
		if (TextureCache.joi.ContainsKey(request.rdd))
		{
			if (answer != null && answer.succeed != null)
			{
				answer.succeed(TextureCache.joi[request.rdd]);
			}
		}
		else
		{
			LoadFromDisk();
		}
	}

	private void LoadFromDisk()
	{
		// The file path is a fixed prefix followed by the request key.
		string text = PathProvider.gwr(StringDecoder.GetString(-1602800075) + request.rdd);
		if (System.IO.File.Exists(text))
		{
			byte[] data = System.IO.File.ReadAllBytes(text);
			Texture2D texture2D = GameUtility.CreateBlankTexture();
			bool flag = texture2D.LoadImage(data);
			// Only a decoded texture is cached; a failed decode answers failed.
			if (flag)
			{
				TextureCache.joi.Add(request.rdd, texture2D);
			}
			if (flag && answer != null && answer.succeed != null)
			{
				answer.succeed(texture2D);
			}
			else if (!flag && answer != null && answer.failed != null)
			{
				answer.failed(failureBehaviour);
			}
		}
		else if (answer != null && answer.failed != null)
		{
			// A missing file reports failure in the same way as a file that fails to decode.
			answer.failed(failureBehaviour);
		}
	}
}
