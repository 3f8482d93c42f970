/*
 * Builds the fixed, ordered list of campaign missions and reads back which of them are completed.
 * GetMissions creates a new array on every call. The first ten missions, the 19th and some later
 * overrides are set up by hand with start poses, extra level prefabs, replay strings, hint text
 * and control animations. Most later missions come from two helper families that build race and
 * trick missions and derive their description text from one number. Each mission gets a callback
 * that sets a boolean in DatabaseDeprecated, and GetMissionStates reads those booleans back by
 * index through DatabaseHelper.GetMissionVar, so a mission's position in the array and the flag
 * its callback sets must agree. Access goes through the lazily created Instance, and the class
 * keeps no per-instance fields: the shared state is only the static callbacks and the flags stored
 * in DatabaseDeprecated.
 */
using UnityEngine;

/// <summary>
/// Stateless catalogue of missions; every result is rebuilt from constants and DatabaseDeprecated
/// flags, so callers may call its methods repeatedly without side effects on this object.
/// </summary>
public class GUIMissionDatabase
{
    /// <summary>
    /// Reward description shown for most missions. The 5th mission spells out this same sentence
    /// after its own first line instead of using the constant, so editing the text here does not
    /// change that mission.
    /// </summary>
    private const string NEW_FREE_LVL ="This level unlocked for free play!";
	/// <summary>
	/// Passed verbatim as the second argument of SetSpecificGhost for the 3rd mission, together
	/// with the 2500 threshold and the "jump on ramp" hint; this class never reads or changes its
	/// contents.
	/// </summary>
	private const string REPLAY_FLACHT_RAMP ="UEsDBC0AAAAIAAV3ekSLvssB//////////8BABQAeAEAEABiCAAAAAAAAMQGAAAAAAAARZUJVBRXFoZBVtmEAAEEQwiiSBpkNdJCd93/taMiUXGJzBFF1oCorI54BIcYFEaMMqiJUSRjNCgkDmJ1kM2IKC2iAi0QkcXRCI4LHJkZMUjQSdNdhDqnzrnvvu/d99/76t3S9tHSPB4uCvivjofOa3/ofzi7RltLDknX1UDZXlvp+Hwd9kg6ZijQ8TAOg1PFaG/mWYGpHLO9jlFPcnOgmsnQl3apmKuJcUiMWoBIJc9WW8hxyvQ4FbbfUjPvhwZJbecq4HvsU7BbgYhv5ZmPuRw/BRaSVauGabXLke70UMAiMRZ9ZoSwFp45TZNjeFERrW7RMFkGJdJAFeP/MBoFSxdCrNITaCaHx52TZNisYTyHm6RJKkavLxK/pQUh/BbPSKU5yKyUTt/WMA9+GZDKVHq2hWxEUuYKjDTyzMFEjpmDteQ7omFWxBlwQV4KlJWH4QRbi44bPFPYyWFn9JTSBc2u4bacyE+BqK1r8Z/TG6B1n2d56+UoWW4OTmC0PpnDaS9QoBkh0Iv6FMGjqrzK5HgWbAzXCT3BYq4CCnjPCoJBQDKe7SsKlHXL8fWZaZgpMJVsKecdrICxDBhdl4G4CkfJxhE5Sjcbw1Ng8sVhnFWoAofDxejJz8a+Sm9JpvaPqHMcJk+hPnFeW7h1sQo02vrAriEPc35tC/zfkBz7rduoT6gz57qLK85U1VBfBO3cQ8h9bMbJRqtg+bie5vcLex3M4TY0KPDNwEx8cfk4insPSarsqvDRSAXl/qxhRozyOaXXdbh/9h4eZJ1G9kFP6euWGtiHF9LYvwQ9e49y7O11jIY54C8/nsNuG1M6MVoPw+I93NCvGqZT+yRX7XEDta7T0SivwNGoEc71eQOcnu3korlWjebMEq5wfRPcztigbcdl9MsOcI2eDTjxfIgbeqVUM+dHyrn3+ZsQf24F6/WNoAsHuTRTBULy7Mmk/LbmW02r5o6b38aNlRa45KNEiaWIW7xegcK3H1KllobJfVHPNac0Y0W9KXymd8E+vUA6nK3S0zqbRD4aZmTTTc7lTguqzIzgZfMI0TvXSLcubMCMPWKK6xByf9zG6c1VIoH0Ues9gEZ/nl1eVo973/pT+yvhXkT0cGdj7qAtcgr2Jw/jYgnPvtt0Bes2LaC0HuG8evu4N5va4DA6RpV338KurZxZLqvGO3lishI0nw0d5AZmtONdm2GK89Rlu1T39N2wGmyJ96f0Nk0c2/ZhzqW3HYdTRuh7hSGL5vU5P9El6DeWsizdFk3uy99youoOhFdrobrRhCX7TacE6yZIRGfZ/M43aiY9RofK+n5G08dTUPK9OftnaDHZZpqyWOdzTBbES9T39JQBHX90F8dstFGVbMVG3GqoqZexjS3aFPtkvrr/PHlgTP9v6UTn56MUNceWhYnHOHPrdDaIi1Rgn6pmCt8zJ8Pue0guHKS0O/asprOMMdER9iI1gNxitqiZ1WFWtKG7C55Z3XQ11JG5mJezsKnn2eGbPNs91UnNmByzpeiWbhiFX6M3Nz9gjk+PSiXf+OB6Ds8MnL9Va66760CzU3uQmFZLOl/OYi/jS5lj/AF8t0REunqdmtytnejKYDdk8yooPNiN3WtLoJzrdSg/EkAZZR1qRrTKha719yBh8XlKee3ODnySTUcSu+EQEkhxTzR9tS9/Di16eR/OSaVUd9iL6YkduKe2d+FW5Ev5wrkXNrtTn9ND7Ig8TYEBfkyx5gJbVaaE0SFf8hwU+piJNzm7P8J2jyI6MzafRTvwLGeWEkv3+5Ku0DdEQfPolF8/fnnwFfUrA9jiAzyz2KGEh50vrRCYuhwx5f3p3/D769+pp4pjsT/w7Eq+Er0F3pQtMGkNEpoX8RTR0/JISy5jX8h5ZvuVEgGWXnR+Yi8dRp/teY6Bomw6d3kxK67kWfvXSlxydKdrQo/q4xZR14VByHdnkE1PMNt7hWfm/1Dio3OulC0wR3ctpR+evIDEJImcDUOYZSfPflLlvr38A7LqFXKvXU7bZv0X77yKoiCsYY5DPEupVWKucjrJ72sY3dFVNCXhJdzWhpIk98/sy9945n5RCZt9FtQj9HBj4dXSDaZlMlUtJMZZHjckuiuXyBaq/kqqUbWRVBfLP8btW8ES4/F2pUNLVqqn8v92kptcNt6lJsHx+zYZZGPl2OQykxPGNLmsMMaOJkFRujP9EeSQdmzMlojNMRkxO2JSMzR2+LgdHpmSuH1rRmxEVMyEe9x298qIi4hPmXCN2+5eApuWmDThV5nj7s3bYjKSIram/RFZPVDNREekJGSkxiVO7qkeCGt+B1BLAQIzAC0AAAAIAAV3ekSLvssB//////////8BABQAAAAAAAAAAAAAAAAAAAB4AQAQAGIIAAAAAAAAxAYAAAAAAABQSwUGAAAAAAEAAQBDAAAA9wYAAAAA";
    /// <summary>
    /// Passed to SetSpecificGhost for the 6th mission ("Slidework vol.1" on Flacht) with threshold
    /// 4000; only stored and handed on, never inspected here.
    /// </summary>
    private const string REPLAY_FLACHT_SLIDE = "UEsDBC0AAAAIAFR6ekSklKrA//////////8BABQAeAEAEADyDQAAAAAAAJsLAAAAAAAARZcLWE1pF8crGVRolJxOd5ehJiYlRXXOu9ZKLmnEoMZEiRqRakiSUKQbQrmEZtwyFefUOZ1UCBmRS+jilJQh1HdKCLnm8h1nH9+3n2c/z9rv/u219lrvev/73ZoLNLhjx2pLpHpTrMoyoAMLg9zefpHhvsA5bh69jIVf75cXJwkSj1pi6Q4zbBUZEG+VFlR9LMRG+6Fgc3eK4CvzoLiPUN5hia5zzfD6PQMCvx6W5nASfSJtINvsjdtXhqV7Cle6W6GdrhlW2BlSTdErtnLHOXxd4gyWwXIVY1maJIwvsUL/P03x/hFDstZrY5oPqzDtnSewqhsqJi47T9ixbii69zZFm/GDqV/mbWbqdx97jQmAB/eq1LGuC4dUDkNhbxNMvzOYnDxtBO0b3+DgJ1eg78YGFdO14amwU+MHlB42xos7jWjbrBTWt7E/XVuaAHZ1t1VMdXEfVhFgjWdX89DBfgiN2+nArA6aUtmXUBh+vUnF5Ip5TEc0Go9NHoKBR4bQ25AmwZd2a1rgMRUOhXB+krOt2cRMe9wy3AilHUNohlRKXhY25F7rDr4jb6qYgAMTmd97J3R4bohz7Xh0Z7iURAprcrEgKDrO5e6c7smWXnLD744aoEc0j2IqpbTgvC0tCHWBisU1KoaX4sd4HwjtZgzCsGwe1b+RUmKdPSkcxsKV5pvq3Jez7q3TkN+hj/dLeVRUKaEFefZUvsYVLAu5WHei1rPsdTNx36yBOPAqj0oyJFR9zJ7STntB6Nob6voksQa5L85J7I+eDTxamSShdcftKSf6V3BexjHMfgfT/isAgzN0seYxj85OltD2Mw4UMtEXojdUqxiROJMdLl2CkgP90L+JRwFmMuqbNZXmfNaBmBP6qh7jWR9moYERONykL55K4NHt/EJaMTKEqlJlNL1gq4pJyM5jQ09HYfWX7zDakEd+Gj7CT8mbKfNePnlZ6qj6ucuikFVuWYsved/hnIYhNKJeDyZW7aYdWiKyn7dMyM3FadY9fwOuHtob0/rxiP9sEHxJy6ZmxQmSndyqYqqNLrJcaTx2Pu+F71fzyEqxmxXW59CeaSLad41jnNOvs4dvNuHzXVr45AOPXEcuY3NccilmrYhcyjkmt/9t1pSYiDIrTZwQb0zZS18KPfecIKGOmAaIOUY/pZl1LEpB9P0Cde+NaXbSIjYxXERfNonJ5k+OidNuZS8StqLDlo8Q6cenmgwb4dpdUqqQ5FPnRo5R9jy7eHc7DtX/AKk7+SQykjJ+oZR66xbQqmKOCeh5zT7OzUDx/rfw9iSfAk1eCF1a5zHt+gL6MZBjrkR9ZsHte9A88DW8zuVT9swKts92L3v2oIBi1X5M1/SCm+n7ceyXl7AwjU89A98y3swM9k9MAf1wTl3D4j5w1fcv9MYumBDOpzZvDRjVk8FcP+TT/fMck9ytC5lwBK+OewrHp/Mpa40mLBq4m/EO51O5uobMXh88Zv6NU1+1Q8RIPhk3asL4gN2sZnM+5V3gmO5wQziWchwbctugtyaffhT0B13vHHa9Kp8mqWsoEfPgTXM+dh54BPuvGVP7v+eFJ2TXgKKldLksiZuvJ6bwobEQL4e2QF9PY0qdZits/z0QOzGQSf9cLuR61Qq8BxfjtT4P4EUJjzY0SClpfREa6TuCPMuGyz14BAxaXYrb3/wLtv486nVFTDN9XuOUMcshwXmPQK0bYD7lNLrk3IPIWB7p8/PpRs9gOlg8F4YHcevd9eFoCLMsw7DWJnjYwqO1/0hoWRmf5u2aDHp63BrstrAHqx/P4ZiuRvDwNyabGCn1HWZCq+Vu4L6YY3Lnj4edIeVo3tIAcR3GVLlJSrlWJpTj4wil6rWs1CgoqP8Ht52Xg1s8n/TDpST/3oRKk0ZD6BKO4TUKYFrYJZyztQ6YMkbXAQmZj+DRBD9bYGYcU2VEYGdwBWt+qoGrChMSJEvoVPsgMl4/FqLlnIYnzJ4MbhXXUPPkTdCrNqW4kwUEO/WocOU4sJ10i8s93RP0vW6ghksVuHWZkd6uAroxSpteWzqAXW0tp3W3ZkDRkVsY2HUV5GMs6KmXhLJfadB2+hG8dTk9zO0/G7TO1aCdQyUID1hSQreYZLWPMWvGeIjuW8/l7ukLdvZ1+G5RBQS5D6X4TAlZlddj6u/jYccILi/DFD8wCLqNBf4X4OiA4WRxTEoz3lTj6z5OoO3Lxaq6HABxE+XoPPocaLwfQU6lBaTdXYKnvpsAoXxOD+O0g2B2vBzjnp+Gvp9GUtvPMvq5qQRP0ngoesbVxxlDIEoqx1PbSiDQyIZuuWoLdVJK8VSrI0TUVn3TechqleMhnSJ4SrbkmbeKpRqXY/VZpZ9c7p2zz/4BO33q8UaIBJo2jqHQFZeFulkXUDpMmVc158evZxUc/bcenfJEEHnbjuQlvYRIF1DzjiM0V3GM4YQYeLKsAcXXc6HT2YFWvS4V9Bp3AUMUjhB3g2OuRK2HO58a0KEuG9oLHOluSr5A214Za7QjBKgZNi8e+uy6g+nlh6DF2ZkKOjKEn/Qu4smkcVBuwb2z6ZpNsDy8EfelZkHq1YkkbhkAUR1P8PD2MZCZr6laO2/2boZO8yackpkJPqPc6GWziB3PHkxys04WaBqhYmqLk+AXp3sY6bwbhCOE5PXHBPb+jBM9vL5H2FzUpmJE8hRQGN/Hg/HpMO8Mo7CUJOb12zzKQ6Vu7nVXa9QWGCh8gFqTdsD3hkhiu0Ew7UUsOSryKeJjsopZbJAGWPwA5/+UBktWEEWIC+no2Z3ktT2fOrxSVYzAfgc4nW/BWq2t8OisO8WNl9KqjqOUN05CFbnxKoY/Mx0ypj7CMr9UuCSeROOWF9KjendhpIGM8sRLVMyH8F2QdOYx5s1NgURnDypyKqQzFxpB7uLN9p/xUjG1aXvA4HgrJj5IBnmkB7l2F1Lc347oKbrBbIc7CdXfZejmteHuY8kQtduD9C6eE0LVYpw1WRMu+7/gNKpqP4Q6t2HC78nwtMyDzkVosamJ0SjM6AOB73gqJvBJFjSZt+Ft42TQeOVBtpUb2daYGMybrgPVTfdUcyrQOQiXFK3oIE6CqcLJVN+8jVWUxGCNpB+I4rh9lHIPAMX7WrFnWBJ8PjyZZtumMzO3WPTZrQOiZdza6Z58VKmfrWi6JhGaTKfQPe0sZrQgGbfc14fY51yPVQcfA1nTY9Q4shneFU2huvyD7O/GfVjWYQKRm7keO745BwwOPcaDexLAYPlUytHdy2BQAdYofoCEVE5/ErPzYEj2Y5z26yZ4idPIoSyJWVtUot6nUfDOitOfwIsnoKJ3K+Z0xcM8W09y6QpmSw+3YFbLSKj4pV6t4WJIv9mKW6LjQGQ+nSb1yKjwqgIH3bKC7iC1rmpK4PuKNvQuXwdPh3rRfYGMTscp0DrKHPQ+cHm9tCiEBzX/wWzvGDBw/ZnkFjIaG6bAVfvNQfSEYxSCIljSrcCynCiYETKDGpWMQ7gC22vMYPEjjjk+vxi0bDowum4FrMjzJrSW0fwoBSbwTcCymWMSY0vh7h9P8MjNMNjYM5Osf5KRYJ0CK1+ZgqXaj3IfBXuvd6J27lJw9P+FprnKSLZZgWt/MIJDDznG9XQZPHV8hloBwfC5djbpooyatiiQVzkYDt2tUn9TzoGv5Dm+fLcQts+dSwHeMtqyR4Eb5huAYYM697fl0D3hBR7cPB86FT50YYGMXA8q0OfZAAio45ibRhdhcO1LFL/3hdkpv9L55TJak6PAhxN0QP8+x+Q6XoLLq7uxdfFsuDL+N+qJlZF2gQLlC/pAcz3HaClP3a+G9nT42V35jyTQVf5yCLRnTXWfpFRvQYZmcNDyhaFBsUFrglbGcrb/V9s/cEX46rDY4IWLgr4Nf7VHj41dsjBkxbehr/bosWo2Mjzi27jS/DocuiooNmJhWOT/PKsulHcWL1yxLHblkvD/x1RdqJ/5L1BLAQIzAC0AAAAIAFR6ekSklKrA//////////8BABQAAAAAAAAAAAAAAAAAAAB4AQAQAPINAAAAAAAAmwsAAAAAAABQSwUGAAAAAAEAAQBDAAAAzgsAAAAA";
    /// <summary>
    /// Passed to SetSpecificGhost for the 8th mission ("Grab it" on San Francisco) with threshold
    /// 12000 and the grab hint.
    /// </summary>
    private const string REPLAY_SANFRA_GRAB = "UEsDBC0AAAAIAEF7ekT1YDZI//////////8BABQAeAEAEACCFgAAAAAAAGwRAAAAAAAAZdgJWE35+wDwFIoimSyNJIVQkka2dM9539eaJGkIY4lqUCqpZvilSaWFQbSobE2S9uVe04S2Gy3aKdWv6bYQoQxj3/sf957k+f96np7nnPP9nPd9v9/zPd97zhlwXE72p6MUgfm9m/A2NJL1JxE17xBizVsRGZl+z0iBVoBA4004xkZtxvK5jVS8VEg3vVOwwCadwvwPS43v40FM25NwvLhrM+aObyTzTULydUrBXs64rf1datqLlzMlH8Ixz3AzfnzVQAeshFTimYJNnDl5RmZiawMZefkIdCjchHXCBupZIST3fSlYzpm3Ipmxyk9kelQjkJm5CVvWN1C2QEhrDqXgjs3pJMyXmRGp5YztpAgc+ttPmNF9h67NElLBiRRc7JpOK4tkpjC6h/EQRGBD8kZ033mHIr2FNNc6BQMN02leiczkkCL73i4Cr53bgJl19RQ2QkT1NclYvD+NPt2UmagFY9mR4RF4aul6XDWtniq0RBRfkYxaumkUWiEzbrOmsW7VEThPtA7n76qjWD8ROdkl43CvVHKplJllUxewr7+LxJS8H3F65G2yLBPR8+HJGBabQud5M3XCCvaGYyS+fLUGKxJukfYHEb2oTcJr5hlkfFxm5Eb/xFYXROKpYTZ4J62W1sXVLFxck4RmEhGV8XGaVHaz48acwkLOPMipodQJvaZ2nJHrFVElbzIVfNgxLqewnDO5N6ppYu6NhV/M/HjnK+W8WXQgiL1/4xTWcWbOrSqSK09duI0zRwXN2VW8ufz2OBsxLgpbObOstZK0uRxfzGyX5Zf7cml7RLFa7lH4N2fud1dQ20eZsTQ7ntVnfn8ay24pi8I2zgx9X04vP8tMh+H9jL5cH3clsRu1orGFM3lK5dRy5Ky0nnuGDpkVvNnxIIud5hGNEs7Ij71JCda3peZLW1+uerur7H9vRmMXZ6r1ysih+ZVpX64+w0qKWOcJMXiXM+rzSsnlk6yeb+Nk2lawRR4xeJ8zdctKSJU3XD1GfTVr1tdxuWKwgzMjNhRTxoHi/8kVvKqFva51WmqqnW7Qzk2JX/vVF+dleSf7cc9pDDO0waYD1ynhogvzwCQRq4smssH8fLZf8oSd9vA0ljNrUSmhiPLsG9n8M5HYMssPXoWFSM1D8St2YdAZTBlmi3EtYkqTnwKZF1bi8wfbIfHRf6Rmodln9pLqWfQKtUUNYzH1XloDD3ROCWYuTmZ+VdKQGpufFCAj/SxuG7QWH/xWSLl+P7IZTdGUs0BIQo9wwRejEqMIH5edw5RAK/z3dgGlvhFRwjMfKkh/KhhneFJqbjQqw2/a5zEseiWOGlFAcZmZVOntRhkXdGHeuUazL+bXUSPA9EgsplhYoB7k06KY+WzldC9qG2kMZ6oqpcZojToMHRyHExvMMcMhjyYdM2BXuHmRXIYxPGuXmc7QsVAdfQHjaDku9c4lp6apbJKrFwVnGUPUI5k5U60Jd5ZcxOFRSzEg4Bplpemzb/d40Y8iYwhvkRkblYmwWuUSWtUvxnqfq1ScMo3dyuWaKjQG70aZUTKfDD2PEnH9O8ILTlfoee0UVtvFi3wyOdMkM4VB08C1LRmDFBEXrsih2JlTWROunhVcPfYSmfm1eAZM6UnFhb0Mdoz/i0rfTGXrOZPPmR3NMmOgYAymqhmo02GGj+/9Se+d9NjTXK6/uVz1DXzf2TlgvCwLG9JMMfHsZWKEk1nBbi9q5can6Q7fd58FcChShO6r5+OrFSKKhelsHZerLsIE2vmarXIF4PD+TxzRPQffPMmi4Jkz2InuXuR4xQSM+FxK7xE+eebgzyPnYnhIJunI7WVtk73I/okJ1A+pkZrcuUvB5eZVdCr5Af8wyiA/j0Dms6YXFRw1AZvt1VLj4bkCjgzOwzEPjVC5PI0+/r6AMVDzosJjJlDIj4+BaBXsdSxA922G+GlLKm2Ur2DvXdtPBvoLYJ5fldS0P1sD+a5idCvVx6MdybRWv4z1rPehmnVmEMyPYZShLcw2u47WatNw3+okWrI2i00I9qXMQAFYeMriWDn/BMnVN3A2TsErmZdIS0nADn/oS10BAqitk8UZmLwVekxLcMc6XZQMSKCdfrfYpoX+9N19FpxbZHFyu+zhB81SfGOjjZUYTyHrRoFhayA93Y8QWiwzHpN3gvnOUhxkMR6PesaR3aJuRuWXQPqzkYFlfK6p23eD47lSDJz2PQafiaXlr0U0YEkgqeQxkMjfF+2xe+B1bSmaPh+NejnnKN9Rn1mdHEhv/2Cg543MhLd6wkbOLE/6Dv8tO0MxO79jlUcFk9UoBt62yoyF5n54croUG6xH4D/VMbT0roigM4hOtwmgvZbv+wYfAPNSxC4V1K+IIpv8EHbQoxByVxaAir2sXy0rDsKB4hLcM1kFnW9FUra6iDIVQkhnWxqFb+yQmpxd/rCxpgQfW47GGvsIatyeRcILh6mtNp4u37wtqznkEBRcLcHAlnE45EEYxTuPg7GLTlH1iIvUqn1Fura4JAZByZ8lODloAlr6naSSog6YNTadIl6kktYH2fOPeWkItCeVoNyrCchonSCPgBbQqDJFcbwXxERL1zrfKQ+OgOn5Etx5cTz+UnScvOensvLeRVj1+PVXIzfoGPwRVoLHU8digssxar6aRDNNR9A+ZfFX06IbCurBJXhughou1D5KempJZG1kTsdviajPZONJCHMrQc28wdjWeIT2/fcWq6LmQQUVKTTzk5q05pN24aDK5Rpi/xzMow6Tju0eyLy9i8x0U8hpvKLUuPhGwr6/SnCxTiesMg2h8ruptPuIPc1a1c0uaZ0tHZ9l56Ngrl8ZbrK5BzFdQTTGN4VWFTvQd4engsdW2do7KT8G1lhWoFm+BAJrAknX7QbjqLOfXgyfD5Vlw6Rx5CRnoCS9Ch9+aIRJqYfo0cM48D/0O9mbL4dlU8dKTfWjc7BpejXOtqmHsKMBtGbSQfCVP0rfv0MI95Fd02SlP0BRWIWOh2vhzWZ/ihCI6IZJCHkmmcFWfg0P0LsA59dVIW2vhBO6fnR/uohO1QaT7nABXObn/NYlF+GechUqK5XB+SZfCnmcRVt0gqj0LAPBOrJ5uMDhEii/rcQ7HtfB5LMPRX8vorHvA2mvGwOafJzRAUkw71Mlambmg+cMb3rdnUWm8w6RojMLk0plcZ7HpcBLyyrcl3MFxtE+6tAWkUZpAD0fxYLHLVmcSnEa7LpWhQ0nLsNkgRe9qxORwsMAetfLQH2lzCS2Z0DgD9VYPS0DTmjtpaBWIZk99ac6TRYsXvN9782Cx43VmJecBIkPXOnSFRE5d/qTxlOu5mqZ2ax1GX48UoPPP1+AsxHOpPm01Sz1pT9F9nD3Mp9rgVk29FjU4v1p58BXfydFlwrpSKUfpTcxsKNXZtR/yoG6RbdQzyAKxqQ5kCY3R/VL/ajrJFczn+vZ/qtQY3kbhyiehKYx28iz+qZAsdmPFnNmET+GldG58HhrHV67egSOO20ms42DmUCJH00JY0CbNwk5+VC/rx6blh6CG4kbSEtVmRnc6kcrOaPCG7/GQlgdfQePHTwAMTVrSX2kCqPNmdWcYRVl12Lz6yK4lNeA86+7wr9d1qRUqMZc40wAZ17yceaNKoYZ9xtx5LhtkPfIkka7DGCv/+xPuty6asuvq+qzS2HpuyYs0LUBwzvmNFWyjfl3uz85lDJQy4/hM+ubUK7SjJGdi0E1dQkpDf4geL3en4Kuc+sqb8r3VEDapL/xnN1csHRFUg1pFHxv60/KnHnIm4TQKtgOLbj0LHfPTRDQHe0aQeI6f3pexEALb3wzaqBpowQVkjTAN3c+3dB8xOR0+dOwdww0dcrMT9W3YK5dKx4zGAqq5ibUmVnAWOkE0IfPDNy4x/f9SR3MXdCGN/e+YpOLjOi3lXps6tRDdPIHFppuy8xIlQZw727DrtEN7N96BuRY/Fgw8V0ANcuxYMCP4T/Tm2Dy7+0oPzebvfAfPfozsJKhc4eoaBALOfycL1/eDA/VOvDDPxHswTwd2n1zIKNx4RCF/sNdd/45IX5HC4w70IGhTrvY3H/Gk1HSXkZjYiBt5eahLT/HfINaIa++Axce1mNHj9Cg4xf+NkvUDCTNSgbk+Jp9E9phzLC72PK8jDGeqE7+61XY1OlBdPA0A/P457E5xXdBon4XtQcoMEd1VSnqsgY7vCSInlkyYD9aNn9GdnZC5/UOfF2pULB33FBaV2TM4qdgatonAO9Dt6SmR74L5ll3oFt4FDNnxmDyig5g4i4F03j7ZHK7IntuKZv4CDL/ace/hmxgVybJU7VnFkPGh2nwmyTKmd0g6zvbDWbe7Rj/fSgbOPwzxqrOAaP3URQXl0LYlSZdM322PAFGuR1/z77IDpj+Bv8MPg/OOlkUf0xIeuw46Tq/wecpbD7bhvufx7IVa59hXpcjNHuymL9g+9ffnTln/wV/4za8/Wsg+yH5EX7uFpKabjEeN4v9akbkvoATN1tR7sIMdvWUe6jhmEI+MJpSTaZ/NT3NryB7eyuelxvFCIpacODoNNIOXUlbDmd9/f0qe/cGdHslOESoXGh3sAHb7gnpF+WDZDK738SNfQ/nz0qwZ4ywsOvnWpyQKaJrQafJP0hEBt1jpP3ymfsR5FGCB9JUxcdmlOMSlQL2pL2IljAi2gsTpMZ27WdYP4/L9WKE+Oyd67hp/jZI6g6Fjx5ZxDy3kZqYBXJY+VKCnT4aYovlBfh6m4iEekaodiCD7J8FMrJn9QE48WEruv86Wbzj7VV0b8sk+6J4FHxIo+xNsncrz/XyWI5t6HLLQGy4KRu9ezKpe81V1JZLp8ICmbm3QwH36LUh2z5b3Ho6Cxf/V8S9P+Tg6qHpNJZ/j1v960A8NbAN1eeaiZ1TUjHw42LmOJODCznzF2/ygwbhqvpWHDZ0iXjG3kv4H/ldTKBRDhpypoA3BqcGo/UfnGFXiafKxeH+GFdG3zAH9TmTxpuYBEXsdGpFu0ZbceyaMzhAxZNp08/BaZzJ5I1ithJazG7F36q2iUe5RqJi6x5uXufgdM5c441n8RA8816C1RN2i/9dE4ob9Xczs2fmoAFnCnlzt34oFuZL8EXFL+ITCocxq34302MoM3m8sepUxnA/CYYeOCj28vXH3469Y6J2ZGOgYjrl9PX9hQqeXSvBY9ODxCdO7ENDkzBmzp5sFHKm77uEvsJwnDlDgr8oHBWL853wk2AbU3UkG2s4U8qb6JGquGiIBBcrhokjj2zChrnj2LbzImxUSKe9fX3XGYGPB0jwqHG0eOI7SwyrCWEeNou465P+9TuJxyw19OhtQaug82KzoSz+HH6PybQX4jv5dHrIf/+5y45E9VESPCWfIN4tNkKHH04yoTVZmCLfH8fK6js8OFuCw+NTxSe0J+KTTnOmOCULozkTzZuyLer4g5ME8w6KxHEz1DCo8R0jPpSOU+T6r6m+6yhUy5ago9tVsUWjHB4/o8WMfJOODzjT960gymc0wrBWHP2zWFwkaYfi2EyBonoGvv7GaHH/ytKHdguwXMS9iwqU5TxrBQOtly9azN2iAuV2h+HMQFy1EqsqLQTKwdfusf1tbEY3q2z+40qrLWvWLbehZfFuZgLlrfW9bH8wmydK0H+Civ4w6A9mIMd801ZYwYAsmOUq65VgIQ2W+8T8G6IEFt+c/uU1o7/tywvF/5w+zzYAhtjAcostS60BY6KjuRKunYD+8kauivgmRnZ6NCjAcmvpTnxt9DfwZNXpb+CG4ee+KaR5Utf/pp605vH/T/1lveuPWJLx4ZuIoRW9/al9nvR+A+e8ksN+qKaugP2poy+o97eFDXB02G3n7ODtsM9hr7dse8uX7S3b3F1/cfF2tNvu0Hf4y/aMWd477Ha69x36sj1jFm89XN36jnObXw47ezp4u9m5eHyNLN3hWuzt3J289+5w7c8p3eHP+T9QSwECMwAtAAAACABBe3pE9WA2SP//////////AQAUAAAAAAAAAAAAAAAAAAAAeAEAEACCFgAAAAAAAGwRAAAAAAAAUEsFBgAAAAABAAEAQwAAAJ8RAAAAAA==";
    /// <summary>
    /// Passed to SetSpecificGhost for the 9th mission ("Slidework vol.2" on Lausanne) with
    /// threshold 5500.
    /// </summary>
    private const string REPLAY_LAUSANE_SLIDE = "UEsDBC0AAAAIABZ9ekQyOZo6//////////8BABQAeAEAEAAuGgAAAAAAACwVAAAAAAAARZgJPJTdF8eFaH1T6Y2SlPaVKPRq5rm/017aF+1IJSnaUypLshXKVpKlZKkwY1qEhGizFomoFC0K9Rft9J/XPPPm8/H53HnmO+ee37n3nHOf2+GqguxvkYkHjATZ2Dg0h02ov236TTsLQ76smfK8o6awHVjiLNDU90Dz6GwststhifpGAr3gFmQZDmU6gwumtDMqysJnbh740jcbjaG5bDM0BFnNLZDMGsZKH+XLmOoZwnUfPHCkJQvlPe4xQcIoAb634MbCYexyIc88dxf6u3hiwO0sDIzLY8U/xwrOS5kmKSMq4Jn8WOGt6V6AWxYOrStmUQrDBHpSBm8GsiVyJvW+0N7IG+cNs/B8eBlbr7xG8KS1BR/vDGYWcib2g3D4Eh+sKMvE3NYqtknXQtCrrQVXL+oyU55xfqDCmZ05Bhu7TFwsq2U3XG0FfX+3IKfnIKYnZ7L6ctmdfeHafAv9zzewY292CKqkTMVjHTZCPlfKCG58uB/6bb+FnBVf2d0yZ8GwDl+wwGgQGyJnkky4uuUnkP8yA3k/FPBZ1VVgI2VsvHSYupyJmc09mhgAv+kZsEhRQUueq8BbytT56jA1uT9hqzhNoyD0jLwJpZpuCO7qKtgoZb746zBlORNgx3VbFYL5jenw3NcbVTFOgrsKX3CG6TAFOeN9kKuJPI2x+um4t6cf+hVsFzyQ6vK31mHN+TImk/PgSlTD0GiThtWVg3Cg1UqwXRpDu1QdVs8zCul+XH+/cNwMSoVC9EiETFgkeP2rBZ7Wg9gnnnE2OsUNnRSFpOs3oF6kj703Zgp+/WyBt8dg1k2uXRLJrfx1Hs2FKfBYORnCmHGCMOm6D+mh+58/3Lh4rqY6Bg6V19FKhLOHuwuCv7Qg8Zguq5L7HC/mbGriUVd1DbHec/F8edEU7c8teO0xhJXL7QxN5f5RSsC6kquwHLMMh9M3T2lpbEHdhqFsJu9PZmQ211kogsmtKzg0wgK/SELGJp/xOHYoSxnF54VWHrfNWgLLSAnMb9giUpJMTan1OJ8/lNm84u2ElHAd9l7Dsz3JMH28G6Maksm4tQ6H/IYy57W8nd5VXPHCGzAnMbzvO+Nhtojqwqpw880QFhksYzjfWk6jMA3vVUTo3tEDEVcl9HrLM8xZPJypl/Ex7NLAKc/MwOq0RBTaH8e45hKhwbZXaN00hnWKK5LZcW/hfn/OxNuNCTAsDIDP8eNC227dKGKDLrtsJxC0r5dCG6f+9DbUNC6jx8fT6FgppoJdBhQliOL6XX/fzigIlJhSyh3MybuIZ2UR2DhBTOf019Ib62RS2rK4vbZkHlBldWvuI9E5HgUJF6D8REIuHkco7VciaX7yamecb3RlSVV5qJ4Uh39iLqEtW0INF0IpIySRrA8cbWd0vvZgP2ILkVIRg4NbxbgaJ+Fqh4tou6mYlrnPaWeqDdXZrEMPERV4AaveXsO0xVmckm4PGDg5chqjy9t9jtyhwXZ1K8XSJdFYYZCOFU3egpt7z2JaxFgW49CjneFEWqwaZfin13mkh2Zh7CUJDShogQFMmK9NJ5n2Rh1Wdq4cgwujENdyBy91xOSnPowGIIW7VJjWzmSOHsp6q1TilV8kzIbn44KHiMaHLSTbscnUPM+03WeLzSPZFoNnsFkWAfM5DzF4u4QiuztR27ZEelDrJtMeO5Zl7X6Ob33CYWdZhoC2s+yzqjPVn0ygeTY+Mu21+owb+ByPfodBNbgSWb9Oc2Meu5BNTQJNuXWsnYkcPIm9WPkMOiVnMKq5GkeWSaj8oCttLU0gszwZw1lMZg8PVaH2RCiY7xssfJdMBwJdqTI/gYbnyxiFcAFbHFSJQMFpzLCpx8PPyRTl70oRJQnUhWcyK8Hawp8irjQEMYebUKwgoeferjTdP4FsecZCcwY7F1aBS0uDcfjxNxj0lFB/d1fKWZNAi3l/dJbPYeP8ypFbEIjvW37jy2wJxexxpas+CbSTt1MdOJ+N3/0EiycE4Lu2EpVIYzjLTurz5gTK4JnIR4vZxfll+OvkCUyKUSHlO+OFOqUuZHYtgfTu8drVzNmMV6XQrPODLbrQPJPxHHVzpg+xCbTuPq993mq2cXQJiqf74taX7pR765IgWOBMdZ8TKEeu3ceCPVzzECpxx2B4uydp630VTtc/TGONEunWXV77fWs2fG4R5qv7oHtUH7rXU4mbevogVdslkqpcu+pm9ki5AAsDvBDnp0nGudFch+D9tK0wkc7ya1o9dStrGvEAfw/xxMA9A2j1XiMWn76DkjSSaHiajHF23c5WBNxB8d2jqJ01iMIPbuGiFHaSanASnX7Aa8/czbrFZeNeqDum9hlKDbU67MDwrXR7hIiOJ/Ha2xyZX9tNvDp5BFlXRtCT32WcX+ZmaogW0WreTuY/h9jFHylIi3KDFjeGKtqUuDUNm+nwNxGV8LpEpi7s71wJxtx0hXXaeLrdfQDzHWNN3zXFtF0sY/xXubH4HwlwrXeBmqIBHVl1gkveaEXGZmJ6yttx2O/OzrfGwlzXBW8nTaKio7uFzZetSLJLTA/4teBOe7CIr1GIsHDGb1sTWhV6TWCQakWLPcWUzzM6KV7sVf0ZeM04jBuRpvSk1VfwOM2KBoZLa558zz/xYcovgtD18UFUPhHSXZWjgpHpVvQ5/g9T3XKcGRX6IWqjE3apERm+3yvwkTIayX/mEqn7s8MZXtD9sR9ac6ZT1HlprTxhS/apYopbKctlf4OT7OUvNzT6O6IlaBaJFCV06rI7fV2cTN+jHWTaFwWy/RsPYua4fdhdNpd6Zkpzh0Jpa46EljZqybRvD2ajXXciqWIP8t/Op0Zpvt+4kkRBTUZc4A739hql43+KxYg3I/TobjSmLqKPRslk4dQFTtYR3DF1vjclhTKP6nVoGrsLRXuWUpVQjbPeeRbC5ye4lR5r2u3opYYxK+3luF65A559zEk71zJV+/0npHRoFSrmKbX7o1YRzjq5zIPWke0oSlxJnV5IaPctXdJUkpBOqKUshl8j2bKP07B3gANOaK8hw5IfwoqWefRB2ltEL2Xxyfz7PPMRTMHT9G1Y6LaOqk4l0pMmR7JNE5Gnjocs3ydeYC79jGBiuhU2Glb0MDqOzhS60P/akmj1YH7/LIll/n8b4lPqFpS9tqaiJwlU0uUIHekiojQXGbNgZzzLeDIBY3Vssbp4E10clkjsmif1MhPR+90yRu/kJXZsugFuudkgM9OWunqJqfGnF4m/JZFBFL9/xAmsa5Ah5sdvxLu0rZQyPYny7h+na1OS6Nppfv8UJbEr7kZIfWqNowkONOJQAqUWniRVRRGVevL51ShmIeNNMWn5eow5tJOspHGZ/TuA8gQiWsvXlsjuVxi7zHDltiX2zdxDvW8kUVlrMIXZi8glhtc+5hrr4DYTtkstYNuwj7jEBFry8gyV3xNRgDuvfU4KW5uxAPs+rYXJwgMU91VMudFh9KVURFF8vuvZpjIFuxVY7rkGxZcPkvZZCakcDiPjAhHtkOeOVzorXmmFuXqrMUHat/bUiOnDr7NU30lMxRm89tgMZlW9BfuqViJltAt9z02m5RXhNHCEmLrJ6+qdTFZ4ZTdmeq6AmZkr5WdJaNrdcFLTE1OWvM6/zmaSpMPobmCO99vd6GythBRzwqll3J88dVDOZQNfH0HI82V4cfoIWdZIaKCUcTMW012eWaB7lw3o4I0OXkuhk+tOhq8kZCplGgV/aose7rOjo/2gMX4Jwj4fpUDpXApSZvSUP/muYJnHLlsGwrt4EU4N8aRTEyXkdSeS1I3E5DCd1364gJ3NOA0t+4VwmeVFqyqSycstifaEiOl6jZNMe3gR2zk4Asq9FmD3Im9yuzRZ8LLHT1bTT0KD9+nL6sbNh+ygMBofs+bBbJoPRZlHT/liFIgy78HcfvPY9jx1qCphZfVxsDxohumGx6h+ezLlLH2Pn7nXuebAZ+35vuDnY5a6JgGdDOdizqjj9GvWC6HJ8kH0NjeFa47Tl+V7v3I2vUwMzabZ6Nvdl0IjJPQlYC6p9erGrXz8RnZGMnnKhmpdQ1b6LDS89KXMZAk5l+2lJxHJ5F67SKZ9eRU79VcqVh2cic5X/Sh38gam/u046TWJyEEgO/tl7nnOgq6n4/3yGbC66E/PpL1BLdqPFC+L6OVWvl8EVbPvOzNQi+lQzzpBBjv6cVcd/elHgIji+N7tcOUVi++aCdsO03Dm1UkyXjGXs7rjS5e9RSQR8eteUssiWRYiowmxvQKp5HsT13mkN/kdFVF8CN8vmt6wkJosxI0Fji8KomObIoRH5nmR379rlsuve886pijMxsJVHGpOB1OsWggnqXcntUuJdCCUX/fxH9i971no4iZAydsQ2jNWjU31cyblc4kU6Mzv+XkNrOFNJnqnmaLY5DQpNZty5dWHqDk3kWzSee1bP7JKx1uYXT4ZB31DSX9mDnfe3pFOXk+ik7G89mP/Y+62N7G/twk6PTtDQfHD2KLl9tTRMYka3Hjtlz4zdjoVKrZGUNE5S8cXLeMeKG+jyJ9J5CHP9wctrJ/Hdex9MBEzrMPp+6HhQq3F22ippoiy5Xu+7iv7a9UVfBxjCMOkCJq8xEioqLKNPk4QUQPfu6tVf7B4RTGcIiZgbWskzfVX597mb6Gh0jOyhTzfh/1i+/cnwFxTHx/NztHrphXCGTVbKPiUiO7xjP+0Njb2STzUgsZj07nzpHdWgfPzt6X1F0TkxjPGExTg2D0GV/uMQ8j3aLr0fYWwKciWpmWI6A7PxLEOuKZ3Dn+FjkHi0hg6YThIaHPGliaVi/4716ktVETw1HA81BqN3Gux1HPZIKGZlLn34o8dZwslRM8KxZuwkajTiqe9lYOEk6TMp1ei/+rGJ3tl5HHBiNccgRqPi6Sze7BwgJRJfP1Hl/nhjjg36iS0/IfB8+slGjV6sHCClCmr/uPPPV8VjFL1xbK2IajfkkC3egwQ3pcyD5+JKFeuPVwVcWVeyLPSRUNtIk0a1F0Yf9aWQov+zBWX0An9zrnjesogTF0vouHSM7/X/L2UUiki53TZO5razc7Yf8sFkzrrYGedmOYJyqbsWnac0lrFtN/SWqY9vwvuOTuhx1ptxGyUvltMfCrsNukc+brfFNTmdJVpr+yKg692o/mqFkLzrtC3YtMpvc/Uc767znNaVcvb64bFh25wbd0Gt7/6Q6fvNTosPc/nOc5BmHcjp9GjtL1G3fvRHbd8bZA/VxOO9tdpmvI3Tq3ZFbnDfnPWS2XnFuMuPXDyhxVWb+0LrecptDL/qfCSrSsCr3RiGjWy9+U4TTV8O7cGChv6oNOqVLpl/YEzc/RFwM8erLmxsJ1RG9kTb71XoF6vN9Y3pJHH/7qzlJwwDPTVZIFXZHM5G/eCmdcyXC1Qw3b/m3RB9xN3ulc0lqprs7gomZ1PM3pjSs4SOOz9C9K3B5oQs4QljLyOKsEg5hRU3M7sm6OOFWpLUTi/G3LfZVLg+QPsgGUeJmzSYPeyHrYz71b2wYAbyzGddYH3mWxKG2DAZr0pR7dsNeYQJvNnge3f+Ja6CpnohNezcyggKIeLW1OF0XYKzOKdjMl07IsxFRaYylSwsyWXCj2FbENAAz60fuMUtGX+6HlpYFvcJsy3Vkap110KGX2Dm9O1GT/eNnPRv2UxPHVKE8JR9ggPVkS65n3ym+IjLFH+jNFza7kF/F1Kp7h+yK7ag/Q8BSxMfED248oFI582wfhUGSe/k9l3vT9KLx3CFtU2dn9GPg3rVCI4Xt6EobEVHMffH767owXFOW7Q8/vBRr4poK8+dYIiqZ0Y5Yf/2VlQNgBL5njAs9dX1tmriFbadhTue96E/2UUcHbyu53X2ihZ5oOS0M/MWu8hLd+gIYx41YQumfmc/P5Hr2UgXtj5wVPzE3tT+YjmuvUTqtc04dWqfE5+X3dKeRDGHA9AzfF65uRTSo98+wjrXjah8ls+9473p5P6YFhdD8HEj+/YSGEZ2QX0EYqkTF5MESe/09unqwvzD2fwt/FrVv/lCSmu0BQyqT+O9Y84Q555N2EI1EZG4oTVS1acXEGJv/sKd0ntuIjKOfk95AIMxTOHaDywecbKd1TScFFH4cWqJmz8XPlfDDMXDsOq7Dgs5SqYltEzasl5LjAsa0Lasbec/L5Oz3I4wrUT0PqulH37/ZwGTYsUHCxowvvCRs5crt1hBMhdjPWLitmegmqKa5WQ76Ym3L73nQss5bU7j8TviqtwdctjA6NfkadLMsWNbEDyAEW24Bmv3W8UXLql4pjdHZZwtJb0RRKq8GlAXS8VNoL3uTp8NEyQgZMds9gs+zeUP1hC6Xc/4KTzX2yIAr/nE8dAaUU2LM3TmMf6dxRZm0zr6t7hRY46u1zEa785FsbL7qD04FX20+o9eUlrd4j+K8xv7s1MU2R29ArGQfnRfeTtS2Lf9taTwnERzQ6ugJ5NX2bzi9deNR45n/MhnBHPBp9tJLMFyVQfUA7H05qsXFtmp1O9Hq4UF8Hg/Tl2vugTzdyTTL9MS9F4tj+rquC1/9THjBOPsMsujAWpfqbLuV24jQ4f8MCwP9MR/U+mvYsByk48Rse2IOah30IjfidTm7oGpaVUcQHjg9pr5oJ+hngZUw6ldD/2e+ZXuh0qprXnGPlbHxYoNQ2S9dORE2EeUIkf0V5sx8LvNF8an1mn7Oj8OWlPUXBsZ0aYTMJwveeYGO7Gui7/SX0/aXAZT3zoan0idYyT9YtTM43w4nk1ZuseYL1Wt1JoyF3h/sYoCu4vIv/Gne1MJ3Nj+N6vAZnas6VzftOmkHAupk8Nl2wvIccC7XZm3yYTaf6/wd/l69n3EwpTrZYZc5NvzMLTpXe4TxM82nVV75mMNpU6eNw2Z1qOHaZ+lJ5Xiy6kYu0/umzMFH7dj/6D7PkfkJNgxoZbKk7tv0tCH3I6U31vVTa9bbXsLi7IFGq5DRjwHmwalKYa+Irp0FdDmvlRkTPPVpVpvzAFG3U/oeWQMZutpTzV0SSZLppbkIL0PP/Ad4NM+xUBzP5pwkIax7o2K089zEZyhafdadPXRDKcKouPovS/678D5bls3lTp3IKuCtw5gTLmm6Egf64goMPGDVst7TY4bXDcsNNJNl7373id1Q77vducNlqu3yB//O94rL6TjeXmHfJH/47H6vPsLnsH+XPp8N/Hdrs3ODlYbtv1n+X2D9JvrC13bHHaaWP/Z872D/xv/g9QSwECMwAtAAAACAAWfXpEMjmaOv//////////AQAUAAAAAAAAAAAAAAAAAAAAeAEAEAAuGgAAAAAAACwVAAAAAAAAUEsFBgAAAAABAAEAQwAAAF8VAAAAAA==";
	
	/// <summary>
	/// Stays null until Instance is first read; from then on it holds the single object handed to
	/// every caller.
	/// </summary>
	private static GUIMissionDatabase s_instance = null;	
	/// <summary>
	/// Private so that Instance is the only way to obtain an object of this class.
	/// </summary>
	private GUIMissionDatabase(){}	
	/// <summary>
	/// Lazy accessor: the first get creates the object, and every later get returns that same
	/// reference. Because the class has no instance fields, which object a caller holds never
	/// changes what GetMissions or GetMissionStates return.
	/// </summary>
	public static GUIMissionDatabase Instance 
	{
        get 
		{
            if(s_instance == null)
			{
                s_instance = new GUIMissionDatabase();
            }
            return s_instance;
         }
    }
	
	
	// Callbacks
	private static GUIMission_ReachTheFinish.Callback s_m0CB = delegate() {
		// Completion callback of the 1st mission (index 0). Besides its own done flag it also sets
		// IS_CHARACTER_SET, and it is the only callback in this file that writes a second flag.
		DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_CHARACTER_SET,true);
		// Names its flag directly rather than through GetMissionVar(0), which GetMissionStates
		// uses to read it back; the two must refer to the same variable for the mission to show as
		// done.
		DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_MISSION_DONE_0,true);
	};	
	private static GUIMission_ReachTheFinish.Callback s_m1CB = delegate() {
		// Callback of the 2nd mission (index 1): records completion and then asks the main menu to
		// return to the SKILLS window after the mission.
		DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_MISSION_DONE_1,true);
		GUIMainMenu.Instance.SetComeBackWindowType(GUIWindowType.SKILLS);	
	};	
	private static GUIMission_ReachTheFinish.Callback s_m2CB = delegate() {
		// Callback of the 3rd mission (index 2), which also lists "Items;Shop" as its unlocked
		// feature; after completion the main menu is told to come back to the SHOP window.
		DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_MISSION_DONE_2,true);
		GUIMainMenu.Instance.SetComeBackWindowType(GUIWindowType.SHOP);	
	};	
	private static GUIMission_ReachTheFinish.Callback s_m3CB = delegate() {
		// Callback of the 4th mission (Bowling, index 3); it only records completion and leaves
		// the come-back window unchanged.
		DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_MISSION_DONE_3,true);
	};	
    private static GUIMission_ReachTheFinish.Callback s_m6CB = delegate()
    {
        // Callback of the 7th mission (Darts, index 6). Missions at indices 4 and 5 sit between
        // these fixed callbacks and get theirs from the helpers, which take the flag from
        // GetMissionVar instead.
        DatabaseDeprecated.Instance.SetBool(DatabaseDeprecated.Variable.IS_MISSION_DONE_6,true);
    };

	/// <summary>
	/// Returns a newly allocated array whose order is the campaign order; slot i is the mission
	/// whose completion GetMissionStates reports at slot i. Every call constructs new mission
	/// objects and new closures, so changes made to a returned mission do not carry over to the
	/// next call. The code fills indices 0 through 32.
	/// </summary>
	public GUIMission_ReachTheFinish[] GetMissions()
    {		
		// creating missions
		GUIMission_ReachTheFinish[] rMissions = new GUIMission_ReachTheFinish[DatabaseHelper.MISSION_COUNT];
        // Running slot index. After the first mission each line writes rMissions[++idx]; C#
        // evaluates the array element's index before the right-hand side, so a GetMissionVar(idx)
        // on the same line already sees the incremented value. Example: before the 5th mission idx
        // is 3, ++idx makes it 4, and the helper receives GetMissionVar(4).
        int idx = 0;
        // 1st
        rMissions[idx] = new GUIMission_ReachTheFinish("Flacht", s_m0CB, "First Try",                                            "get used to the controls\nreach the finish line", NEW_FREE_LVL, string.Empty);
        // XP rewards rise by 25 per mission from 175 here to 900 at the 29th, then jump to 1000,
        // 1100, 1500 and 2000 for the last four; inserting a mission shifts this ladder.
        rMissions[idx].XPReward = 175;
		// World coordinates where the player starts instead of the level's own start; the rotation
		// that follows is a 91 degree turn about the vertical axis.
		rMissions[idx].SetSpecificStartPosition(new Vector3(10.4f,49.566f,87.5f));
        rMissions[idx].SetSpecificStartRotation(Quaternion.Euler(Vector3.up*91));
	    // Called before the AddPrefabToLevel calls, as it also is for the 3rd mission; this
	    // mission adds the barricade set on top of the Flacht level.
	    rMissions[idx].SetLevelPrefabOverride();
		rMissions[idx].AddPrefabToLevel("Missions/FlachtBarricades");
		// Chooses which control animation is shown for the mission; the level type is forced to
		// TRICK even though the goal here is only to reach the finish.
		rMissions[idx].ControlsToShow = GUIMyControls.MOVEMENT_ANIM;
		rMissions[idx].OverrideLvlType = GUILevelCreator.GUIType.TRICK;
	    // 2nd
        rMissions[++idx] = new GUIMission_MaxTime("Lausanne",     s_m1CB, "Swiss Race",                                       "reach the finish in 60sec", NEW_FREE_LVL,"Skill & Style", 60);
        // This mission also unlocks "Skill & Style" and forces the RACE level type, matching what
        // the race helper would set.
        rMissions[idx].ControlsToShow = GUIMyControls.MOVEMENT_ANIM;
        rMissions[idx].XPReward = 225;
        rMissions[idx].OverrideLvlType = GUILevelCreator.GUIType.RACE;
        // 3rd
        rMissions[++idx] = new GUIMission_MinScore("Flacht",      s_m2CB, "Freestyle",                                          "get 2500 points\nreach the finish line", string.Empty,"Items;Shop", 2500);
		string shortHelp = "jump on ramp";
		// The first argument of every SetSpecificGhost call in this method equals that mission's
		// own minimum score (2500, 4000, 12000, 5500), so the two numbers move together.
		rMissions[idx].SetSpecificGhost(2500,REPLAY_FLACHT_RAMP,shortHelp);
        // Replaces the level's own prefab set, then adds the easy barricade and easy ramp sets;
        // the hint above points at the ramps.
        rMissions[idx].SetLevelPrefabOverride();
    	rMissions[idx].AddPrefabToLevel("Missions/FlachtBarricadesEasy");
	    rMissions[idx].AddPrefabToLevel("Missions/FlachtRampsEasy");
		rMissions[idx].ControlsToShow = GUIMyControls.AIR_TRICK_ANIM;
        rMissions[idx].XPReward = 250;
        rMissions[idx].OverrideLvlType = GUILevelCreator.GUIType.TRICK;
        // 4th
        rMissions[++idx] = new GUIMission_MinScore("Bowling",     s_m3CB, "Bowling Lessons",                                  "knock over at least 4 pins", NEW_FREE_LVL, string.Empty, 4);
        rMissions[idx].XPReward = 275;            
        // 5th
        rMissions[++idx] = InitDefaultRaceMission("San Francisco", "Epic Road", 120, 300, DatabaseHelper.GetMissionVar(idx), "Global Ranking Unlocked\nThis level unlocked for free play!", string.Empty); 
        // 6th
        rMissions[++idx] = InitDefaultTrickMission("Flacht","Slidework vol.1",4000,325,DatabaseHelper.GetMissionVar(idx));
		string shortHelp1 = "hold slide and steer right";
		rMissions[idx].SetSpecificGhost(4000,REPLAY_FLACHT_SLIDE,shortHelp1);
        rMissions[idx].SetLevelPrefabOverride();
		rMissions[idx].SetSpecificStartPosition(new Vector3(40.1f,39.4f,147.6f));
		rMissions[idx].SetSpecificStartRotation(Quaternion.identity);
		rMissions[idx].ControlsToShow = GUIMyControls.SLIDE_TRICK_ANIM;
        // 7th
        rMissions[++idx] = new GUIMission_MinScore("Darts",      s_m6CB, "Let's dart",                                          "make at least 10 points", NEW_FREE_LVL, string.Empty, 10);
        rMissions[idx].XPReward = 350;
		// 8th
        rMissions[++idx] = InitDefaultTrickMission("San Francisco" , "Grab it"  , 12000, 375, DatabaseHelper.GetMissionVar(idx), NEW_FREE_LVL, string.Empty); 
		string shortHelp3 = "hold grab and rotate";
		rMissions[idx].SetSpecificGhost(12000,REPLAY_SANFRA_GRAB,shortHelp3);
		rMissions[idx].ControlsToShow = GUIMyControls.GRAB_ANIM;
		// 9th
		rMissions[++idx] = InitDefaultTrickMission("Lausanne" , "Slidework vol.2" , 5500 , 400, DatabaseHelper.GetMissionVar(idx)); 		
		string shortHelp2 = "hold slide+accelerate+right";
		rMissions[idx].SetSpecificGhost(5500,REPLAY_LAUSANE_SLIDE,shortHelp2);
		rMissions[idx].ControlsToShow = GUIMyControls.SLIDE_TRICK_ANIM;
        // 10th
		idx++;
		// idx was advanced on the line before, so this fetches the flag for slot 9. It is stored
		// in a local before the delegate is created because a C# closure captures the variable
		// itself: a delegate that read idx would use idx's value when it runs, which by then would
		// be 32, and would set the last mission's flag.
		DatabaseDeprecated.Variable highJumpVar = DatabaseHelper.GetMissionVar(idx);
		// Threshold 20 is treated as meters; the text also gives a hand-converted 65 foot, so both
		// parts need updating if the number changes.
		rMissions[idx] = new GUIMission_MinScore("High Jump",      delegate() { DatabaseDeprecated.Instance.SetBool(highJumpVar,true); }, "I believe I can fly!",                                          "jump over 20 meters (65 foot)", NEW_FREE_LVL, string.Empty, 20);
		// Any ControlsToShow or OverrideLvlType this mission needs is not set here, unlike the
		// hand-built trick and race missions above.
		rMissions[idx].XPReward = 425;
        // 11th
		rMissions[++idx] = InitDefaultRaceMission("City of Darkness" , "Rush Hour vol.1"        , 90 , 450 , DatabaseHelper.GetMissionVar(idx), NEW_FREE_LVL, string.Empty); 
        // 12th
        rMissions[++idx] = InitDefaultTrickMission("City of Darkness" , "Mission of Coolness"   , 18000 , 475 , DatabaseHelper.GetMissionVar(idx));
		// 13th
		rMissions[++idx] = InitDefaultRaceMission("Big Park" , "Easy Race"   , 30 , 500 , DatabaseHelper.GetMissionVar(idx), NEW_FREE_LVL, string.Empty);
		// 14th
		rMissions[++idx] = InitDefaultTrickMission("Big Park" , "Skate Like A Snowboarder" , 19000 , 525 , DatabaseHelper.GetMissionVar(idx)); 
		// 15th
		rMissions[++idx] = InitDefaultRaceMission("Alrotia City" , "Rush Hour vol.2" , 80 , 550 , DatabaseHelper.GetMissionVar(idx), NEW_FREE_LVL,  string.Empty);
		// 16th
		rMissions[++idx] = InitDefaultTrickMission("Alrotia City" , "This is Madness" , 10000 , 575 , DatabaseHelper.GetMissionVar(idx)); 
		// 17th
		rMissions[++idx] = InitDefaultRaceMission("Stairway Street" , "Fast Stairs" , 40 , 600 , DatabaseHelper.GetMissionVar(idx), NEW_FREE_LVL, string.Empty);
		// 18th
		rMissions[++idx] = InitDefaultTrickMission("Stairway Street" , "Grind it" , 25000 , 625 , DatabaseHelper.GetMissionVar(idx)); 
		// 19th
		idx++;
		// Same pattern as the High Jump mission: idx is already 18, and the flag is copied into
		// its own local so the callback does not read a later value of idx.
		DatabaseDeprecated.Variable longJumpVar = DatabaseHelper.GetMissionVar(idx);
		// Threshold 35 treated as meters, with a hand-written 115 foot equivalent in the
		// description.
		rMissions[idx] = new GUIMission_MinScore("Long Jump",      delegate() { DatabaseDeprecated.Instance.SetBool(longJumpVar,true); }, "I believe I can fly vol.2!",                                          "jump further than 35 meters (115 foot)", NEW_FREE_LVL, string.Empty, 35);
		// From here to the end, missions come in race/trick pairs per level, ending with "The
		// Mountain" at index 32. The race calls pass NEW_FREE_LVL and an empty unlocked feature,
		// and the trick calls use the short overload, so their reward text is empty.
		rMissions[idx].XPReward = 650;
		// 20th
		rMissions[++idx] = InitDefaultRaceMission("Mega Park" , "Beach Race" , 40 , 675 , DatabaseHelper.GetMissionVar(idx), NEW_FREE_LVL, string.Empty);
		// 21th
		rMissions[++idx] = InitDefaultTrickMission("Mega Park" , "Sandy Run" , 30000 , 700 , DatabaseHelper.GetMissionVar(idx)); 
		// 22th
		rMissions[++idx] = InitDefaultRaceMission("Petit Park" , "Don't Look Down" , 55 , 725 , DatabaseHelper.GetMissionVar(idx), NEW_FREE_LVL, string.Empty);
		// 23th
		rMissions[++idx] = InitDefaultTrickMission("Petit Park" , "Grabbing is Fun" , 30000 , 750 , DatabaseHelper.GetMissionVar(idx)); 
		// 24th
		rMissions[++idx] = InitDefaultRaceMission("Crazy Hills" , "Be Quick or be Dead" , 55 , 775 , DatabaseHelper.GetMissionVar(idx), NEW_FREE_LVL, string.Empty);
		// 25th
		rMissions[++idx] = InitDefaultTrickMission("Crazy Hills" , "Go Crazy" , 20000 , 800 , DatabaseHelper.GetMissionVar(idx)); 
		// 26th
		rMissions[++idx] = InitDefaultRaceMission("The Loop" , "Beat the Loop" , 40 , 825 , DatabaseHelper.GetMissionVar(idx), NEW_FREE_LVL, string.Empty);
		// 27th
		rMissions[++idx] = InitDefaultTrickMission("The Loop" , "Kill that Hill or Die Trying" , 7000 , 850 , DatabaseHelper.GetMissionVar(idx)); 
		// 28th
		rMissions[++idx] = InitDefaultRaceMission("The Peak" , "Peak Race" , 120 , 875 , DatabaseHelper.GetMissionVar(idx), NEW_FREE_LVL, string.Empty);
		// 29th
		rMissions[++idx] = InitDefaultTrickMission("The Peak" , "Flip that Hill" , 150000 , 900 , DatabaseHelper.GetMissionVar(idx)); 
		// 30th
		rMissions[++idx] = InitDefaultRaceMission("Crazy Road" , "Race in Space" , 100 , 1000 , DatabaseHelper.GetMissionVar(idx), NEW_FREE_LVL, string.Empty);
        // 31th
        rMissions[++idx] = InitDefaultTrickMission("Crazy Road" , "Zero-G" , 150000 , 1100 , DatabaseHelper.GetMissionVar(idx));
        // 32th
        rMissions[++idx] = InitDefaultRaceMission("The Mountain" , "Last Race" , 150 , 1500 , DatabaseHelper.GetMissionVar(idx), NEW_FREE_LVL, string.Empty);
        // 33th
        rMissions[++idx] = InitDefaultTrickMission("The Mountain" , "Nothing is Impossible" , 150000 , 2000 , DatabaseHelper.GetMissionVar(idx));

        // return the array 
        return rMissions;
	}
	
	/// <summary>
	/// Reports completion for each mission slot by reading the stored flags directly; it builds no
	/// mission objects and does not depend on GetMissions having been called. Slot i of the result
	/// lines up with slot i of the GetMissions array, since both use DatabaseHelper.MISSION_COUNT
	/// as the length.
	/// </summary>
	public bool[] GetMissionStates()
	{
		// A new array on each call, so the result reflects the flags stored at the moment of the
		// call.
		bool[] mStates = new bool[DatabaseHelper.MISSION_COUNT];	
		for(int i=0;i<DatabaseHelper.MISSION_COUNT;i++)
		{
			// Looks up the flag for slot i through GetMissionVar, the same lookup the helpers and
			// the Jump missions use when building their callbacks.
			mStates[i] = DatabaseDeprecated.Instance.GetBool(DatabaseHelper.GetMissionVar(i));
		}
		return mStates;
	}
	
	 /// <summary>
	 /// Convenience overload that leaves both the reward description and the unlocked feature
	 /// empty.
	 /// </summary>
	 private GUIMission_MinScore InitDefaultTrickMission(string pLevelName, string pMissionName, 
		int pMinScore, int pXPReward, DatabaseDeprecated.Variable pIsDoneVar)
	 {
		// Forwards to the full overload with string.Empty for the two extra texts.
		return InitDefaultTrickMission(pLevelName,pMissionName,pMinScore,pXPReward,pIsDoneVar, string.Empty, string.Empty);
	 }
 	
	
	 /// <summary>
	 /// Builds a score-based trick mission whose description is derived from pMinScore and whose
	 /// level type is forced to TRICK.
	 /// </summary>
	 private GUIMission_MinScore InitDefaultTrickMission(string pLevelName, string pMissionName, 
		int pMinScore, int pXPReward, DatabaseDeprecated.Variable pIsDoneVar, string pRewardDescr, string pUnlockedFeature)
	 {
		// Each call has its own pIsDoneVar parameter, and the delegate captures that parameter, so
		// every mission sets its own flag even though the delegate body is the same. The
		// description is derived from the threshold, for example 18000 gives "get 18000
		// points\nreach the finish line", and the same number becomes the score limit.
		GUIMission_MinScore mMis = new GUIMission_MinScore(pLevelName, delegate() { DatabaseDeprecated.Instance.SetBool(pIsDoneVar,true); }, pMissionName, 
				"get "+pMinScore+" points\nreach the finish line", pRewardDescr,
				pUnlockedFeature, pMinScore);
		// The XP value is applied after construction because it is not a constructor argument.
		mMis.XPReward = pXPReward;
		// Forces TRICK, which the hand-built 3rd mission also sets by hand.
		mMis.OverrideLvlType = GUILevelCreator.GUIType.TRICK;
		// The caller may still add ghosts, start poses or prefab overrides to the returned object,
		// as the 6th mission does.
		return mMis;	
	 }


    /// <summary>
    /// Convenience overload with empty reward description and unlocked feature.
    /// </summary>
    private GUIMission_MaxTime InitDefaultRaceMission(string pLevelName, string pMissionName, 
		int pMaxTimeSeconds, int pXPReward, DatabaseDeprecated.Variable pIsDoneVar)
	 {
		 // Forwards to the full overload with string.Empty for both texts.
		 return InitDefaultRaceMission(pLevelName,pMissionName,pMaxTimeSeconds,pXPReward,pIsDoneVar, string.Empty, string.Empty);
	 }
 	
	 /// <summary>
	 /// Builds a time-limit mission. pMaxTimeSeconds is passed on as the mission's time limit, so
	 /// 120 produces "reach the finish in 120sec". It is always given the RACE level type.
	 /// </summary>
	 private GUIMission_MaxTime InitDefaultRaceMission(string pLevelName, string pMissionName, 
		int pMaxTimeSeconds, int pXPReward, DatabaseDeprecated.Variable pIsDoneVar, string pRewardDescr, string pUnlockedFeature)
	 {
		// As in the trick helper, the delegate captures this call's own pIsDoneVar, so each race
		// mission writes the flag chosen for its slot. pRewardDescr and pUnlockedFeature are
		// passed through unchanged.
		GUIMission_MaxTime mMis = new GUIMission_MaxTime(pLevelName, delegate() { DatabaseDeprecated.Instance.SetBool(pIsDoneVar,true); }, pMissionName, 
				"reach the finish in "+pMaxTimeSeconds+"sec", pRewardDescr, pUnlockedFeature, pMaxTimeSeconds);
		// Applied after construction because the constructor takes no XP argument; the caller's
		// value from the reward ladder ends up here.
		mMis.XPReward = pXPReward;
		mMis.OverrideLvlType = GUILevelCreator.GUIType.RACE;
		return mMis;
     }
	
}
