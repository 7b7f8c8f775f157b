/*
 * Serves a verification image: each request makes a four-digit code, stores it in the CheckCode
 * response cookie and writes it out as a GIF. The parameterless overload builds the code and sets
 * the cookie before returning it, and the string overload draws it, so Page_Load calls them in
 * that order.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;

using System.Text;
using System.IO;
using System.Resources;

namespace DranoVio
{
	public class Code:System.Web.UI.Page
	{
		public Code()
		{
			
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			CreateCheckCodeImage(CreateCheckCodeImage());
		}
		
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region 创建验证码及DrawImage方法
		private string CreateCheckCodeImage()
		{
			int number;
			char code;
			string checkCode=String.Empty;

			System.Security.Cryptography.RandomNumberGenerator random=System.Security.Cryptography.RandomNumberGenerator.Create();
			byte[] bytes=new byte[4];

			for(int i=0;i<4;i++)
			{
				random.GetBytes(bytes);
				// Masking with int.MaxValue clears the sign bit, so number % 10 is 0 to 9 and
				// every character is a digit.
				number=BitConverter.ToInt32(bytes,0) & int.MaxValue;

				if(number % 2 ==0)
					code=(char)('0'+(char)(number % 10));
				else
					code=(char)('0'+(char) (number % 10));

				checkCode+=code.ToString();
			}

			// The generated code is stored as the CheckCode cookie before being returned.
			Response.Cookies.Add(new HttpCookie(String.Intern("CheckCode") ,checkCode));
			return checkCode;
		}

		private void CreateCheckCodeImage(string checkCode)
		{
			// Null, empty or whitespace input draws nothing and leaves the response untouched.
			if(checkCode==null || checkCode.Trim()==String.Empty)
				return;
			// Width is 12.5 pixels per character rounded up, so a four-digit code gives a 50 by 20
			// image.
			System.Drawing.Bitmap img=new System.Drawing.Bitmap((int)System.Math.Ceiling(checkCode.Length*12.5),20);
			System.Drawing.Graphics g=System.Drawing.Graphics.FromImage(img);
			try
			{
				//生成随机生成器
				Random random=new Random();

				//清空图片背景色
				g.Clear(System.Drawing.Color.White);

				//画图片的背景噪音线
				int i,x1,x2,y1,y2;
				for(i=0;i<25;i++)
				{
					x1=random.Next(img.Width);
					x2=random.Next(img.Width);
					y1=random.Next(img.Height);
					y2=random.Next(img.Height);
			
					g.DrawLine(new System.Drawing.Pen(System.Drawing.Color.Silver),x1,y1,x2,y2);
				}
				System.Drawing.Font font=new System.Drawing.Font(String.Intern("Arial"),12,(System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic));
				System.Drawing.Drawing2D.LinearGradientBrush brush=new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Rectangle(0,0,img.Width,img.Height), System.Drawing.Color.Blue,System.Drawing.Color.DarkRed ,1.2f,true);
				g.DrawString(checkCode,font,brush,2,2);

				//画图片的前景噪音点
				int k,x,y;
				for(k=0;k<100;k++)
				{
					x=random.Next(img.Width);
					y=random.Next(img.Height);

					// Random.Next() is non-negative, so as an ARGB value its alpha byte is at most
					// 127 and the dots are partly transparent.
					img.SetPixel(x,y,System.Drawing.Color.FromArgb(random.Next()));
				}

				//画图片的边框线
				g.DrawRectangle(new System.Drawing.Pen(System.Drawing.Color.Silver),0,0,img.Width-1,img.Height-1);
			
				System.IO.MemoryStream ms=new System.IO.MemoryStream();
				img.Save(ms,System.Drawing.Imaging.ImageFormat.Gif);
				// ClearContent drops any buffered output, so the body holds only the GIF bytes.
				Response.ClearContent();
				Response.ContentType=String.Intern("image/Gif");
				Response.BinaryWrite(ms.ToArray());
			}
			finally
			{
				// The Graphics and Bitmap are disposed even if drawing or saving throws.
				g.Dispose();
				img.Dispose();
			}
		}
		#endregion
	}
}
