/*
 * Reads a job file named by the first argument plus ".FTMAIL" line by line in a fixed order,
 * deletes it, then builds and sends one message over SSL through an SmtpClient. Before each stage
 * the string step is updated so that the single catch block can report where the failure happened.
 * On success "OK" is written to the ".resp" file. If an exception is thrown, the error text and
 * step go first to a ".respt" file, which is then moved to ".resp".
 */
using System;
using System.Net;
using System.Net.Security;
using System.Net.Mail;

namespace GARSAVAN
{
    class Program
    {
        static void Main(string[] args)
        {
            string step = "";
            try
            {
                
                step = "open " + args[0] + ".FTMAIL";
                System.IO.StreamReader reader = new System.IO.StreamReader(args[0] + ".FTMAIL");
                
                step = "_host";
                // The header fields are one per line in this order: host, port, sender address,
                // sender name, recipient address, recipient name, CC, BCC, password, subject and
                // attachment base name. A short file leaves later fields null, except CC, BCC and
                // the attachment, which are then empty.
                string _host = reader.ReadLine();
                Console.Out.WriteLine(_host);
                
                step = "_sPort";
                string _sPort = reader.ReadLine();
                Console.Out.WriteLine(_sPort);
                
                step = "fromeMail";
                string fromeMail = reader.ReadLine();
                Console.Out.WriteLine(fromeMail);

                step = "fromName";
                string fromName = reader.ReadLine();
                Console.Out.WriteLine(fromName);
                
                step = "toeMail";
                string toeMail = reader.ReadLine();
                Console.Out.WriteLine(toeMail);
                
                step = "toName";
                string toName = reader.ReadLine();
                Console.Out.WriteLine(toName);

                step = "CC";
                string CC = reader.ReadLine() ?? "";
                Console.Out.WriteLine(CC);

                step = "BCC";
                string BCC = reader.ReadLine() ?? "";
                Console.Out.WriteLine(BCC);

                step = "fromPassword";
                // The password is the only header field not echoed to the console.
                string fromPassword = reader.ReadLine();
                
                step = "_subject";
                string _subject = reader.ReadLine();
                Console.Out.WriteLine(_subject);
                
                step = "_attachment";
                string _attachment = reader.ReadLine() ?? "";
                Console.Out.WriteLine(_attachment);

                string buffer = "";
                string _body = "";
                step = "read body";
                // Each remaining line up to end of file is added to the body followed by
                // Environment.NewLine, so the lines "a" and "b" become "a", newline, "b", newline.
                while ((buffer = reader.ReadLine()) != null)
                {
                    _body = _body + buffer + Environment.NewLine;
                }
                Console.Out.WriteLine(_body);
                
                step = "close";
                reader.Close();
                
                step = "delete ftmail";
                // The job file is deleted before the port is parsed or anything is sent.
                System.IO.File.Delete(args[0] + ".FTMAIL");
                
                step = "convert port";
                // Non-numeric text makes Convert.ToInt32 throw, which is reported under "convert
                // port".
                int port = Convert.ToInt32(_sPort);
                
                int timeout = 20000;
                // A name longer than five characters counts as an attachment and raises the
                // timeout from 20000 to 40000 ms. Shorter values, including empty, send no
                // attachment.
                if (_attachment.Length > 5)
                {
                    timeout = 40000;
                }
                
                step = "create stmpclient";
                SmtpClient client = new SmtpClient { Host = _host, Port = port, EnableSsl = true, DeliveryMethod = SmtpDeliveryMethod.Network, Credentials = new NetworkCredential(fromeMail, fromPassword), Timeout = timeout }; 
                
                step = "create mail message";
                MailMessage message = new MailMessage(fromeMail, toeMail, _subject, _body);
                if (_attachment.Length > 5)
                {
                    step = "convert bmp";
                    // The image is read from name + ".bmp" and saved as a JPEG copy, name +
                    // ".jpg", which is the file that gets attached.
                    using (System.Drawing.Image image = System.Drawing.Image.FromFile(_attachment + ".bmp"))
                        image.Save(_attachment + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
                    step = "create attachment " + _attachment + ".jpg";
                    message.Attachments.Add(new System.Net.Mail.Attachment(_attachment + ".jpg"));
                }
                // Empty CC or BCC lines are skipped.
                if (CC.Length > 0) message.CC.Add(CC);
                if (BCC.Length > 0) message.Bcc.Add(BCC);

                step = "send";
                client.Send(message);
                System.IO.File.WriteAllText(args[0] + ".resp", "OK");

         
            }
            catch (Exception ex)
            {
                System.IO.File.WriteAllText(args[0] + ".respt", "ERROR SENDING EMAILS " + ex.Message + "   " + step);
                // File.Move throws if ".resp" already exists.
                System.IO.File.Move(args[0] + ".respt", args[0] + ".resp");
            }
        }


        
    }

}
