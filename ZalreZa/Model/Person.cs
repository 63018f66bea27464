/*
 * Plain data holder for a user account: ids, names, login fields, a Token with its TokenCreation
 * time, organization, admin flag and phone. It has no behavior.
 */
using System;

namespace ZalreZa.Model
{
  public class Person
  {
    public Guid PersonId { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string Biography { get; set; }

    public string Username { get; set; }

    public string Token { get; set; }

    public string EMailAddress { get; set; }

    public string Password { get; set; }

    public DateTime TokenCreation { get; set; }

    public Guid OrganizationId { get; set; }

    public bool IsAdmin { get; set; }

    public string Phone { get; set; }

  }
}
