using System;
using System.EnterpriseServices.Internal;
namespace Registerhelper
{
	class Program
	{
		static void Main(string[] args)
		{
			try
			{
				if(args.Length==2)
				{
					Publish p = new Publish();
					string flag = args[0];
					string path = args[1];
					// Only characters at index 1 (and 2 for g) are read; index 0 is never checked,
					// so "/i" or "xi" also work. A one-character flag throws
					// IndexOutOfRangeException, caught below.
					if(flag[1]=='i') // Register
					{
						p.RegisterAssembly(path);
					}
					else if(flag[1]=='u') // Unregister
					{
						p.UnRegisterAssembly(path);
					}
					else if(flag[1]=='g')
					{
						// A bare "-g" has no index 2 and throws rather than printing usage.
						if(flag[2]=='i') // GAC registration
						{
							p.GacInstall(path);
						}
						else if(flag[2]=='u') // GAC unregistration
						{
							p.GacRemove(path);
						}
						else
						{
							System.Console.WriteLine("Ikke noe gyldig flagg spesifisert.");
							System.Console.WriteLine("Gyldige flagg er: -i, -u, -gi og -gu");
						}
					}
					else
					{
						System.Console.WriteLine("Ikke noe gyldig flagg spesifisert.");
						System.Console.WriteLine("Gyldige flagg er: -i, -u, -gi og -gu");
					}
				}
				else
				{
					System.Console.WriteLine("Bruk: -flags <path>");
				}
			}
			catch(Exception x)
			{
				// Any failure, including Publish errors, is printed in full instead of ending the
				// process with an exception, and the process ends with exit code 1.
				System.Console.WriteLine(x.ToString());
				Environment.ExitCode = 1;
			}
		}
	}
}
