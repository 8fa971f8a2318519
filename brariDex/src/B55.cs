/*
 * Defines a SQL Server CLR user-defined type that holds an Slz and a CP value, serialized after
 * the base eLCPRoot data, plus two stored procedures that turn the CP ownership data into text
 * lines. Both procedures run only inside a server call. They walk Cp.cpown and resolve
 * shareholders through Others.A10MjtList into a local mjt list. They then append shareholder
 * details with Others.A10AddMjt and return what Others.PutA10Desc returns for the collected lines.
 * Exceptions are traced and turned into an error line, so a listing is still written.
 */
using System;
using System.Data.SqlTypes;
using System.Data.SqlClient;
using System.Collections.Generic;
using Microsoft.SqlServer.Server;
using System.IO;
using System.Linq;

namespace brariDex
{
/// <summary>
/// With the UserDefined format the server calls Write and Read for the byte form, and IsByteOrdered
/// makes it compare values by those bytes, so the order in which fields are written also decides
/// sorting.
/// </summary>
[Serializable]
[Microsoft.SqlServer.Server.SqlUserDefinedType(Microsoft.SqlServer.Server.Format.UserDefined,IsByteOrdered = true, MaxByteSize = -1, IsFixedLength = false)]
public class B55 : eLCPRoot, System.Data.SqlTypes.INullable, Microsoft.SqlServer.Server.IBinarySerialize {
public const int Class_id = brariDex.eLCPRoot.classID.B55;
/// <summary>
/// LoadFromBinary reads into these existing Slz and Cp objects rather than replacing them.
/// </summary>
public Slz Slz= brariDex.Slz.Null;
public CP Cp= CP.Null;

public B55() : base( brariDex.eLCPRoot.classID.B55){}
public B55( bool isnull ) : base( brariDex.eLCPRoot.classID.B55) {is_null=isnull;}

 public bool IsNull{ get { return is_null; } set { is_null=value; } }
 public static B55 Null { get { return new B55(); }  }
 /// <summary>
 /// The text is not parsed: any non-null string yields an empty instance with is_null false.
 /// </summary>
 public static B55 Parse(SqlString s){if(s.IsNull){return Null;}return new B55(){ is_null=false}; } 
  [return: SqlFacet(MaxSize = -1)]
 public override string  ToString(){	if (is_null) {return "B55:[null]"; } return "B55:[" + Slz.ToString() + "\n" +this.Cp.ToString() + "]";}
 
  /// <summary>
  /// Base data is written first and the payload only for non-null values; Read must mirror this
  /// exactly.
  /// </summary>
  public override void Write(BinaryWriter w){ base.Write(w); if(this.is_null){return;}SaveToBinary(w);}
  /// <summary>
  /// class_id and is_null are tested only after base.Read, so a stream whose class id is not B55
  /// stops after the base data and leaves Slz and Cp as they were.
  /// </summary>
  public override void Read (BinaryReader r){ base.Read(r); if(class_id!=eLCPRoot.classID.B55){return;}if(this.is_null){return;}LoadFromBinary(r);}

  /// <summary>
  /// Slz then Cp; LoadFromBinary reads in the same order, and changing one without the other
  /// misreads every stored value.
  /// </summary>
  protected override void SaveToBinary(  BinaryWriter w) {
       Slz.Write(w);
       Cp.Write(w);
}
  protected override void LoadFromBinary( BinaryReader r ) {
       Slz.Read(r);
       Cp.Read(r);
}

 public sealed override Slz GetSlz() {
      return this.Slz;
}
 
 

 /// <summary>
 /// CopyTo carries the base state, then Slz and Cp are replaced with their own Duplicate results so
 /// the copy does not keep this instance's references.
 /// </summary>
 public override eLCPRoot Duplicate() {
      B55  dup= new B55();
      CopyTo(dup);
      dup.Slz   =(Slz)this.Slz.Duplicate();
      dup.Cp     =(CP)Cp.Duplicate();
      return  dup;
 }
 public B55 SetSlz(Slz slz){Slz=slz;return this;}  
 public B55 SetCP(CP cp){Cp=cp;return this;}  

 /// <summary>
 /// An empty cpown gives 0, and a null from any ownership makes the whole total null through long?
 /// arithmetic, e.g. 10 + null = null.
 /// </summary>
 public long? PripisanyPocetCP()
 {
 long? pocetCP = 0;
 foreach (var cpo in this.Cp.cpown)
 {
   pocetCP = pocetCP + cpo.GetPocetCP();
 }

 return pocetCP; 
}

 //======================================================================== Služby
 [Microsoft.SqlServer.Server.SqlProcedure]
  public static SqlInt32 b55_A10Desc(B55 b55,long? mjt_key,SqlBoolean is_mjt_udj,SqlBoolean is_cp_cis)
  {
 // Returns -1 with no output outside a server call, since the context connection exists only
 // there.
 if(!SqlContext.IsAvailable){return -1;}    
    SqlConnection connection = new SqlConnection("context connection=true");
    List<string> l = new List<string>();
try 
{
string[] cisVal;
// Only the first issue, emt[0].ems[0], is described; an empty emt or ems throws here and ends in
// the catch. cisVal[0] closes the issue line below.
Others.GetCisValue(connection, new string[]{"citypregcp"},new string[]{b55.Cp.emt[0].ems[0].typregcp.ToString()},out cisVal);

List<Mjt>      mjt= new List<Mjt>();

l.Add("  Číslo emisie : " + b55.Cp.emt[0].ems[0].isin + "  [Počet CP emisie : "+b55.Cp.emt[0].ems[0].pocet.ToString() + " ,  Menovitá hodnota : " + b55.Cp.emt[0].ems[0].mnhd.ToString() + " " +b55.Cp.emt[0].ems[0].mnhd_mena + " ("+ cisVal[0] +") ]"); 

// Only ownerships with a row tied to mjt_key, as owner or as partner key, are described. With a
// null mjt_key, lifted equality also matches rows whose key is null.
foreach(var xcpown in b55.Cp.cpown)
{
bool need=false;
foreach(var xcprow in xcpown.cprow)
{if(xcprow.mjt_key==mjt_key || xcprow.mjt_key_bpsv==mjt_key){need=true;break;}}

if(need)
{
string row="";string rowBpsv="";
// Rows not touching mjt_key become co-owner text in rowBpsv, the first starting it and later ones
// appended with " a podielom". Rows that do touch it build row: the first carries the count and
// any share other than 1/1, later ones add their share.
foreach(var xcprow in xcpown.cprow)
{
if(xcprow.mjt_key!=mjt_key && xcprow.mjt_key_bpsv!=mjt_key)
{
if(rowBpsv.Length==0)
{
rowBpsv = "      spolu s podielom : " + (xcprow.pod_zlm??"1/1") + " pre akcionára : (" + Others.A10MjtList(mjt,b55.Cp.mjt,xcprow.mjt_key) + ")";
if(xcprow.mjt_key_bpsv!=null)
{rowBpsv = rowBpsv + " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjt,b55.Cp.mjt,xcprow.mjt_key_bpsv) + ")";}
}
else
{
rowBpsv = rowBpsv + " a podielom : " + (xcprow.pod_zlm??"1/1") + " pre akcionára : (" + Others.A10MjtList(mjt,b55.Cp.mjt,xcprow.mjt_key) + ")";
if(xcprow.mjt_key_bpsv!=null)
{rowBpsv = rowBpsv + " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjt,b55.Cp.mjt,xcprow.mjt_key_bpsv) + ")";}
}
continue;
}
if(row.Length==0)
{
row = "    Akcionárovi bol upísný počet cenných papierov : +" + xcprow.pocet.ToString() + ((xcprow.pod_zlm??"1/1")=="1/1" ? "" : " s podielom : " + xcprow.pod_zlm);
// The partner shown is mjt_key_bpsv when it is another person; when it equals mjt_key, the row's
// own mjt_key is shown instead.
if(xcprow.mjt_key_bpsv==null){}
else if(xcprow.mjt_key_bpsv!=mjt_key)
{row = row + " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjt,b55.Cp.mjt,xcprow.mjt_key_bpsv) + ")";}
else
{row = row + " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjt,b55.Cp.mjt,xcprow.mjt_key) + ")";}
}
else
{
row = row + " a podiel : "+(xcprow.pod_zlm??"1/1") + " na tom istom vlastníctve";
if(xcprow.mjt_key_bpsv==null){}
else if(xcprow.mjt_key_bpsv!=mjt_key)
{row = row + " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjt,b55.Cp.mjt,xcprow.mjt_key_bpsv) + ")";}
else
{row = row + " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjt,b55.Cp.mjt,xcprow.mjt_key) + ")";}
}
}
// The requested shareholder's line is emitted before the co-owner line.
if(row.Length>0)
{
l.Add(row);
if(rowBpsv.Length>0){l.Add(rowBpsv);}
for(int x=0;x<mjt.Count;x++){mjt[x].internal_note="";}//pp vynulovat labku na upd
}
else
{
// x is decremented after RemoveAt so the element shifted into slot x is not skipped.
for(int x=0;x<mjt.Count;x++){if(mjt[x].internal_note=="NEW"){mjt.RemoveAt(x);x--;}}
}
}

}

// The heading is added only when mjt gathered someone; details follow only when is_mjt_udj is
// true, otherwise the heading just carries its appended notice.
if(l.Count>0 && mjt.Count>0)
{
l.Add("  Údaje dotknutých akcionárov : " + (!is_mjt_udj.IsTrue ? " .. údaje druhých osôb nie sú zverejnené .." : ""));
if(is_mjt_udj.IsTrue)
{l.AddRange( Others.A10AddMjt(connection,mjt,b55.Slz.tm_slz));}
}

}
catch(Exception ex)
{
// The message is added to l, so PutA10Desc still writes the lines built before the failure.
Trace cT= new Trace("b55_A10Desc",(int)Trace.State.Exception,"exception ..",null,ex);cT.Log(); l.Add("Pri vytvorení výpisu sa vyskytla chyba : "+ ex.Message );
}
return Others.PutA10Desc(connection,l);
}
 //============================================================
//---------------------------------------------------------
 [Microsoft.SqlServer.Server.SqlProcedure]
  public static SqlInt32 b55_A05Desc(B55 b55,SqlBoolean is_cp_cis)
  {
 if(!SqlContext.IsAvailable){return -1;}
 SqlConnection connection = new SqlConnection("context connection=true");   
    List<string> l= new List<string>();
    try
    {
        CP cp=b55.Cp;

// With no ownerships a single data-error line is written and returned at once.
if(cp.cpown.Count==0){l.Add("Chyba dát služby : CP new owns == 0 ");return Others.PutA10Desc(connection,l);}  

List<Mjt>      mjt= new List<Mjt>();
foreach(var xcpown in cp.cpown)
{


string textbps="";int countbps=0;
// Any row with a partner key adds the BPS note, and more than one row adds the PS note. Both notes
// are joined with "; " and closed with "]"; e.g. two rows, one with mjt_key_bpsv set, give both.
foreach(var xcprow in xcpown.cprow){if(xcprow.mjt_key_bpsv!=null){countbps++;}}	

if(countbps>0){textbps=" [Poz.: BPS-bezpodielové spoluvlastníctvo manželov";}
if(xcpown.cprow.Count()>1){textbps=textbps.Length==0?" [Poz.: PS-podielové spoluvlastníctvo" : textbps + "; PS - podielové spoluvlastníctvo";}	
textbps=textbps.Length==0?"":textbps+"]";

string textz="";
// Rows are joined with ", "; a null pod_zlm counts as 1/1, so its share text is omitted.
foreach(var xcprow in xcpown.cprow)
{
textz = textz	
      + (textz.Length==0 ? "" : ", ")
	+ "Akcionár (" + Others.A10MjtList(mjt,cp.mjt,xcprow.mjt_key) + ")"
      + (xcprow.mjt_key_bpsv==null ? "" : " a (" + Others.A10MjtList(mjt,cp.mjt,xcprow.mjt_key_bpsv) + ") v BPS" + ((xcprow.pod_zlm??"1/1")=="1/1" ? "" : " ,spolu") )
      + ((xcprow.pod_zlm??"1/1")=="1/1" ? "" : " s podielom (PS) : " + xcprow.pod_zlm);
}
// The count comes from the first row only; an ownership with no rows throws into the catch.
l.Add("  Počet pripísaných CP : " + xcpown.cprow[0].pocet.ToString() + " pre : " +  textz + textbps);
}

    // Shareholders gathered across all ownerships are detailed once, after every ownership line.
    if(l.Count>0 && mjt.Count>0)
    {
        l.Add("  Údaje dotknutých akcionárov : ");
        l.AddRange( Others.A10AddMjt(connection,mjt,b55.Slz.tm_slz));
    }
    }
    catch(Exception ex) 
    {
      Trace cT= new Trace("c02_B55Desc",(int)Trace.State.Exception,"exception ..",null,ex);cT.Log();
      l.Add("Pri vytvorení výpisu sa vyskytla chyba : "+ ex.Message );
    };		

        return Others.PutA10Desc(connection,l);
  }
//---------------------------------------------------------
}
}
