namespace GalnoTix.UserSide
{
    // Small holders the voucher screens create while loading a document.
    class pm { public long id { get; set; } }
    class xz { public long id { get; set; } }
    class up { public long id { get; set; } }
    class adb { public long id { get; set; } public int? year { get; set; } }
    class ma { public long id { get; set; } }
}
