/*
 * Defines a SQL Server CLR user-defined type holding Slz, CP and an error list Err, serialized in
 * that order after the base eLCPRoot data. Besides copying and setters, it can rename a
 * shareholder key everywhere it is stored and check that the shares of each ownership add up to
 * one. It also produces text listings through two stored procedures. These read Cp.cpown and
 * resolve shareholders through Others.A10MjtList into a local mjt list. They add shareholder
 * details with Others.A10AddMjt and return what Others.PutA10Desc returns. Exceptions are traced
 * and written as an error line.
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
/// IsByteOrdered makes the server compare values by the bytes Write produces, so field order also
/// decides sorting.
/// </summary>
[Serializable]
[Microsoft.SqlServer.Server.SqlUserDefinedType(Microsoft.SqlServer.Server.Format.UserDefined,IsByteOrdered = true, MaxByteSize = -1, IsFixedLength = false)]
public class B56 : eLCPRoot, System.Data.SqlTypes.INullable, Microsoft.SqlServer.Server.IBinarySerialize {
public const int Class_id = brariDex.eLCPRoot.classID.B56;
public Slz Slz= brariDex.Slz.Null;
public CP Cp= CP.Null;
/// <summary>
/// Starts as the same BErrList(false) value that SetErrList substitutes for a null or is_null list.
/// </summary>
public BErrList Err= new BErrList(false);

public B56() : base( brariDex.eLCPRoot.classID.B56){}
public B56( bool isnull ) : base( brariDex.eLCPRoot.classID.B56) {is_null=isnull;}

 public bool IsNull{ get { return is_null; } set { is_null=value; } }
 public static B56 Null { get { return new B56(); }  }
 /// <summary>
 /// The text is not parsed: any non-null string yields an empty instance with is_null false.
 /// </summary>
 public static B56 Parse(SqlString s){if(s.IsNull){return Null;}return new B56(){ is_null=false}; } 
  [return: SqlFacet(MaxSize = -1)]
 public override string  ToString(){	if (is_null) {return "B56:[null]"; } return "B56:[" + Slz.ToString() + "\n" +this.Cp.ToString() + Err.ToString() + "]";}
 
  public override void Write(BinaryWriter w){ base.Write(w); if(this.is_null){return;}SaveToBinary(w);}
  /// <summary>
  /// The payload is read only after base.Read, and only when class_id is B56 and the value is
  /// non-null, mirroring Write.
  /// </summary>
  public override void Read (BinaryReader r){ base.Read(r); if(class_id!=eLCPRoot.classID.B56){return;}if(this.is_null){return;}LoadFromBinary(r);}

  /// <summary>
  /// Slz, Cp, Err; LoadFromBinary must keep the same order or every stored value is misread.
  /// </summary>
  protected override void SaveToBinary(  BinaryWriter w) {
  	Slz.Write(w);	
  	Cp.Write(w);
  	Err.Write(w);		
}
  protected override void LoadFromBinary( BinaryReader r ) {
  	Slz.Read(r);
  	Cp.Read(r);
  	Err.Read(r);		
}

 public sealed override Slz GetSlz() {
      return this.Slz;
}
 /// <summary>
 /// After CopyTo, each of the three members is replaced with its own Duplicate result so the copy
 /// shares no references with this instance.
 /// </summary>
 public override eLCPRoot Duplicate() {
      B56  dup= new B56();
      CopyTo(dup);
      dup.Slz   =(Slz)this.Slz.Duplicate();
      dup.Cp     =(CP)Cp.Duplicate();
      dup.Err    =(BErrList)Err.Duplicate();
      return  dup;
 }
 public B56 SetSlz(Slz slz){Slz=slz;return this;}  
 public B56 SetCP(CP cp){Cp=cp;return this;}  
 public B56 SetErr(BErrList err){Err=err;return this;}
 /// <summary>
 /// AddErr appends to the current Err, while SetErr stores the given reference as is; both return
 /// this for chaining.
 /// </summary>
 public B56 AddErr(string subj,int stat,string notice,long? ok,long? mk){Err.AddBErr( subj, stat, notice, ok, mk ); return this;}
 public B56 SetErrList(BErrList errlist){if(errlist==null || errlist.is_null){Err=new BErrList(false);return this;}Err=errlist;return this;}


 /// <summary>
 /// Rewrites old_key to new_key in row owner and partner keys, in Cp.mjt and in Err entries,
 /// keeping all references to one shareholder consistent. Equal keys return at once. With a null
 /// old_key, lifted equality also rewrites every null key it meets, including null partner keys.
 /// </summary>
 public B56 SetMjtKey(long? old_key,long? new_key)
 {
if(old_key==new_key){return this;} 
foreach(var xcpown in Cp.cpown)
{
foreach(var xcprow in xcpown.cprow)
{
if(xcprow.mjt_key==old_key){xcprow.mjt_key=new_key;}
if(xcprow.mjt_key_bpsv==old_key){xcprow.mjt_key_bpsv=new_key;}
}
}
foreach(var xmjt in Cp.mjt)
{
if(xmjt.mjt_key==old_key){xmjt.mjt_key=new_key;}	
}
foreach(var xerr in Err.berr)
{
if(xerr.mjt_key==old_key){xerr.mjt_key=new_key;}	
}
return this;
}

//---------------------
public long? PripisanyPocetCP()
{
// An empty cpown gives 0; a null from any ownership makes the total null, e.g. 10 + null = null.
long? pocetCP = 0;
foreach(var cpo in this.Cp.cpown)
{
 pocetCP= pocetCP + cpo.GetPocetCP();	
}
return pocetCP; 
}
//---------------------------------------------------------
 //---------------------------------------------------------
 public BErrList CheckCP() // nemenit
	{
	 // When Err is usable, errors are added to Err itself, so the returned list is b56.Err.
	 // Otherwise a new list is returned and Err is unchanged. A null Cp or empty cpown returns the
	 // list untouched.
	 BErrList berrlist= Err==null || Err.is_null? new BErrList(false) : Err; //for error report 
	 if(this.Cp.is_null){return berrlist;}
	 if(this.Cp.cpown.Count==0){return berrlist;}
	 		
for(int x = 0;x<this.Cp.cpown.Count;x++)
{
Fraction zlmt = new Fraction();
// Shares of one ownership are summed with null read as 1/1; e.g. "1/2" and "1/2" pass, while "1/2"
// and "1/3" give 5/6 and add "Súčet zlomkov != 1". A share that fails to parse adds "Chyba
// zlomkov" and stops that sum. The partial total is still compared at the next check, which can
// add a second error.
foreach(var xzlm in this.Cp.cpown[x].cprow)
{
    try{ zlmt = zlmt + Fraction.ToFraction(xzlm.pod_zlm ?? "1/1"); }
    catch{berrlist.AddBErr("CP", ci.err_error, "Chyba zlomkov", this.Cp.cpown[x].GetOwnKey() ,null );break;}
}

if (zlmt != 1) { berrlist.AddBErr("CP", ci.err_error, "Súčet zlomkov != 1", this.Cp.cpown[x].GetOwnKey() ,null); }
}
		 return berrlist;
	 }
 //============================================================== Služby
 [Microsoft.SqlServer.Server.SqlProcedure]
  public static SqlInt32 b56_A10Desc(B56 b56,long? mjt_key,SqlBoolean is_mjt_udj,SqlBoolean is_cp_cis)
  {
if(!SqlContext.IsAvailable){return -1;}   
    SqlConnection connection = new SqlConnection("context connection=true");
    List<string> l = new List<string>();
try 
{
// Registration lines for mjt_key come before the issue line.
l.AddRange( Others.A10AddMjtReg(connection, b56.Cp.mjt,mjt_key));
string[] cisVal;
// Only the first issue, emt[0].ems[0], is described; an empty emt or ems throws here and ends in
// the catch.
Others.GetCisValue(connection, new string[]{"citypregcp"},new string[]{b56.Cp.emt[0].ems[0].typregcp.ToString()},out cisVal);
l.Add("  Číslo emisie : " + b56.Cp.emt[0].ems[0].isin + "  [Počet CP emisie : "+b56.Cp.emt[0].ems[0].pocet.ToString() + " ,  Menovitá hodnota : " + b56.Cp.emt[0].ems[0].mnhd.ToString() + " " +b56.Cp.emt[0].ems[0].mnhd_mena + " ("+ cisVal[0] +") ]"); 

List<Mjt>      mjt= new List<Mjt>();
// Only ownerships with a row tied to mjt_key, as owner or as partner key, are described; with a
// null mjt_key, rows with a null key also match.
foreach(var xcpown in b56.Cp.cpown)
{
bool need=false;
foreach(var xcprow in xcpown.cprow)
{if(xcprow.mjt_key==mjt_key || xcprow.mjt_key_bpsv==mjt_key){need=true;break;}}

if(need)
{
string row="";string rowBpsv="";
foreach(var xcprow in xcpown.cprow)
{
// Rows not touching mjt_key become co-owner text in rowBpsv, the first starting it and later ones
// appended; rows touching it build row.
if(xcprow.mjt_key!=mjt_key && xcprow.mjt_key_bpsv!=mjt_key)
{
if(rowBpsv.Length==0)
{
rowBpsv = "      spolu s podielom : " + (xcprow.pod_zlm??"1/1") + " pre akcionára : (" + Others.A10MjtList(mjt,b56.Cp.mjt,xcprow.mjt_key) + ")";
if(xcprow.mjt_key_bpsv!=null)
{rowBpsv = rowBpsv + " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjt,b56.Cp.mjt,xcprow.mjt_key_bpsv) + ")";}
}
else
{
rowBpsv = rowBpsv + " a podielom : " + (xcprow.pod_zlm??"1/1") + " pre akcionára : (" + Others.A10MjtList(mjt,b56.Cp.mjt,xcprow.mjt_key) + ")";
if(xcprow.mjt_key_bpsv!=null)
{rowBpsv = rowBpsv + " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjt,b56.Cp.mjt,xcprow.mjt_key_bpsv) + ")";}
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
{row = row + " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjt,b56.Cp.mjt,xcprow.mjt_key_bpsv) + ")";}
else
{row = row + " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjt,b56.Cp.mjt,xcprow.mjt_key) + ")";}
}
else
{
row = row + " a podiel : "+(xcprow.pod_zlm??"1/1") + " na tom istom vlastníctve";
if(xcprow.mjt_key_bpsv==null){}
else if(xcprow.mjt_key_bpsv!=mjt_key)
{row = row + " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjt,b56.Cp.mjt,xcprow.mjt_key_bpsv) + ")";}
else
{row = row + " v bezpodielovom spoluvlastníctve s akcionárom : (" + Others.A10MjtList(mjt,b56.Cp.mjt,xcprow.mjt_key) + ")";}
}
}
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
// Details follow the heading only when is_mjt_udj is true; otherwise the heading just carries its
// appended notice.
if(l.Count>0 && mjt.Count>0)
{
l.Add("  Údaje dotknutých akcionárov : " + (!is_mjt_udj.IsTrue ? " .. údaje druhých osôb nie sú uvedené .." : ""));
if(is_mjt_udj.IsTrue)
{l.AddRange( Others.A10AddMjt(connection,mjt,b56.Slz.tm_slz));}
}
}
catch(Exception ex)
{
// The message is added to l, so PutA10Desc still writes the lines built before the failure.
Trace cT= new Trace("b56_A10Desc",(int)Trace.State.Exception,"exception ..",null,ex);cT.Log(); l.Add("Pri vytvorení výpisu sa vyskytla chyba : "+ ex.Message );
}
return Others.PutA10Desc(connection,l);
}
   //============================================================
//---------------------------------------------------------
 [Microsoft.SqlServer.Server.SqlProcedure]
  public static SqlInt32 b56_A05Desc(B56 b56,SqlBoolean is_cp_cis)
  {
   if(!SqlContext.IsAvailable){return -1;}	  
    SqlConnection connection = new SqlConnection("context connection=true");   
    List<string> l= new List<string>();
    try
    {
        CP cp=b56.Cp;

// With no ownerships a single data-error line is written and returned at once.
if(cp.cpown.Count==0){l.Add("Chyba dát služby : CP new owns == 0 ");return Others.PutA10Desc(connection,l);}  

List<Mjt>      mjt= new List<Mjt>();
foreach(var xcpown in cp.cpown)
{


string textbps="";int countbps=0;
// A partner key on any row adds the BPS note, and more than one row adds the PS note, both closed
// with one "]".
foreach(var xcprow in xcpown.cprow){if(xcprow.mjt_key_bpsv!=null){countbps++;}}	

if(countbps>0){textbps=" [Poz.: BPS-bezpodielové spoluvlastníctvo manželov";}
if(xcpown.cprow.Count()>1){textbps=textbps.Length==0?" [Poz.: PS-podielové spoluvlastníctvo" : textbps + "; PS - podielové spoluvlastníctvo";}	
textbps=textbps.Length==0?"":textbps+"]";

string textz="";

foreach(var xcprow in xcpown.cprow)
{

  string aka = "";
  // A10MjtList returns a 1-based position in mjt, hence the -1 when indexing.
  int mjt_i = Others.A10MjtList(mjt, cp.mjt, xcprow.mjt_key);
  // The label suffix follows reg_opt: ci.mjt_reg_upd adds " +zmena reg.", ci.mjt_reg_new adds "
  // +nová reg.", and any other value shows only the number.
  if (mjt[mjt_i - 1].reg_opt == ci.mjt_reg_upd) { aka = "Akcionár (" + mjt_i.ToString()+" +zmena reg.)"; }
  else if (mjt[mjt_i - 1].reg_opt == ci.mjt_reg_new) { aka = "Akcionár (" + mjt_i.ToString() + " +nová reg.)"; }
  else { aka = "Akcionár (" + mjt_i.ToString() + ")"; }

  string aka2 = ""; 
  if (xcprow.mjt_key_bpsv != null) 
  { 
    // The partner gets the same reg_opt labelling, plus " ,spolu" when the row's share is not 1/1.
    mjt_i = Others.A10MjtList(mjt, cp.mjt, xcprow.mjt_key_bpsv);
    if (mjt[mjt_i - 1].reg_opt == ci.mjt_reg_upd) { aka2 = " a (" + mjt_i.ToString()+" +zmena reg.) v BPS" + ((xcprow.pod_zlm ?? "1/1") == "1/1" ? "" : " ,spolu"); }
    else if (mjt[mjt_i - 1].reg_opt == ci.mjt_reg_new) { aka2 = " a (" + mjt_i.ToString() + " +nová reg.) v BPS" + ((xcprow.pod_zlm ?? "1/1") == "1/1" ? "" : " ,spolu"); }
    else { aka2 = " a (" + mjt_i.ToString() + ") v BPS" + ((xcprow.pod_zlm ?? "1/1") == "1/1" ? "" : " ,spolu"); }
  }

  textz = textz	
      + (textz.Length==0 ? "" : ", ")
      +aka + aka2
      + ((xcprow.pod_zlm??"1/1")=="1/1" ? "" : " s podielom (PS) : " + xcprow.pod_zlm);
}

            // The count comes from the first row only; an ownership with no rows throws into the
            // catch.
            l.Add("  Počet pripísaných CP : " + xcpown.cprow[0].pocet.ToString() + " pre : " +  textz + textbps);

    // Running inside the loop, this puts each ownership's shareholder details right after its own
    // line rather than once at the end.
    if(l.Count>0 && mjt.Count>0)
    {
        l.AddRange( Others.A10AddMjt(connection,mjt,b56.Slz.tm_slz));
    }
    // Clearing mjt makes the next ownership resolve shareholders into an empty list again, so a
    // shareholder appearing in several ownerships is detailed under each of them.
    mjt.Clear();
}
    }
    catch(Exception ex) 
    {
      Trace cT= new Trace("c02_B56Desc",(int)Trace.State.Exception,"exception ..",null,ex);cT.Log();
      l.Add("Pri vytvorení výpisu sa vyskytla chyba : "+ ex.Message );
    };		

        return Others.PutA10Desc(connection,l);
  }
//---------------------------------------------------------
}
}
