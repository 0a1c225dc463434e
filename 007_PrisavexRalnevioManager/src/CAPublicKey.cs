/*
 * Maps a flat XML element to the public string fields of a key record and back again. Deserialize
 * copies each named child element into its field through StaticLib.DereializeElement, and
 * Serialize builds a new "CAPublicKey" element with one child for each field that is not null.
 */
using System.Xml;
using Prisavex.Ralnevio.Util;

namespace Prisavex.Ralnevio.Manager 
{
	/// <summary>
	/// CAПтгЊепЪ§ОнНсЙЙ
	/// </summary>
	/// <remarks>
	///	<?xlm version="1.0" encoding="GB2312" standalone="yes"
	///	<CAPublicKey>
	///		<XLH>ађСаКХ</XLH>
	///		<TYM>ЭЈгУУћ</TYM>
	///		<YXQQ>гааЇЦкЦ№</YXQQ>
	///		<YXQZ>гааЇЦкжЙ</YXQZ>
	///		<JJJDM>МўМўОЂДњТы</JJJDM>
	///		<EMAIL>ЕчзггЪМўЕижЗ</EMAIL>
	///	</CAPublicKey>	
	/// </remarks>
	public class CAPublicKey 
	{
		/// <summary>
		/// These names are shared by Deserialize and Serialize, so renaming one changes both the
		/// XML that is read and the XML that is written.
		/// </summary>
		const string XLH  = "XLH";
		const string TYM  = "TYM";
		const string YXQQ = "YXQQ";
		const string YXQZ = "YXQZ";
		const string JJJDM= "JJJDM";
		const string EMAIL= "EMAIL";				
				
		public string XuLieHao;
		public string TongYongMing;
		public string YouXiaoQiQi;
		public string YouXiaoQiZhi;
		public string JiJianJuDaiMa;
		public string Email;		
		public string NSRSBM ;

		/// <summary>
		///	ЗДађСаЛЏ
		/// </summary>
		public static CAPublicKey Deserialize(XmlNode node) 
		{			
			// Stays null when no node is given, so callers must check the result.
			CAPublicKey publicKey = null;

			if (node != null && node.InnerXml != null ) 
			{							
				publicKey = new CAPublicKey();
				publicKey.XuLieHao    = StaticLib.DereializeElement(node, XLH);
				publicKey.TongYongMing= StaticLib.DereializeElement(node, TYM);
				publicKey.YouXiaoQiQi = StaticLib.DereializeElement(node, YXQQ);
				publicKey.YouXiaoQiZhi= StaticLib.DereializeElement(node, YXQZ);
				publicKey.JiJianJuDaiMa=StaticLib.DereializeElement(node,JJJDM);
				publicKey.Email       = StaticLib.DereializeElement(node, EMAIL);	
				
				// This name is a literal rather than a constant, so it must be kept in step with
				// the literal in Serialize.
				publicKey.NSRSBM = StaticLib.DereializeElement(node,"NSRSBM");
			}

			return publicKey;
		}

		/// <summary>
		/// ађСаЛЏ
		/// </summary>
		public XmlNode Serialize(XmlDocument xmldoc) 
		{

			// CreateElement does not attach the element to xmldoc, so the caller must append the
			// returned node.
			XmlNode node = xmldoc.CreateElement("CAPublicKey");

			// A null field writes no child element. Children are appended in field order, from XLH
			// through NSRSBM.
			if(XuLieHao!= null ) 
			{
				XmlElement xlh_node =  xmldoc.CreateElement(XLH);
				xlh_node.InnerText = XuLieHao;
				node.AppendChild( xlh_node );
			}
			
			if(TongYongMing != null) 
			{
				XmlElement tym_node  = xmldoc.CreateElement(TYM);
				tym_node.InnerText = TongYongMing;
				node.AppendChild( tym_node );
			}

			if( YouXiaoQiQi !=null )
			{
				XmlElement yxqq_node = xmldoc.CreateElement(YXQQ);
				yxqq_node.InnerText = YouXiaoQiQi;
				node.AppendChild( yxqq_node );
			}		
			
			if( YouXiaoQiZhi !=null )
			{
				XmlElement yxqz_node = xmldoc.CreateElement(YXQZ);
				yxqz_node.InnerText = YouXiaoQiZhi;
				node.AppendChild( yxqz_node );				
			}
			
			if ( JiJianJuDaiMa != null)
			{
				XmlElement jjjdm_node = xmldoc.CreateElement( JJJDM );
				jjjdm_node.InnerText = JiJianJuDaiMa;
				node.AppendChild( jjjdm_node );
			}

			if( Email !=null )
			{
				XmlElement email_node =  xmldoc.CreateElement( EMAIL );
				email_node.InnerText  =  Email;
				node.AppendChild( email_node );
			}

			if ( NSRSBM!= null )
				node.AppendChild ( xmldoc.CreateElement("NSRSBM") ).InnerText = NSRSBM;
			
			return node;
		}
	}
}
